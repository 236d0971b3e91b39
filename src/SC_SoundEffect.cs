/*
 * Plays one of two footstep AudioSources, one per method, when each is invoked.
 */
using UnityEngine;

public class SC_SoundEffect : MonoBehaviour
{

    public AudioSource footsteps1;
    public AudioSource footsteps2;

    private void Walk_Mud_Sound1()
    {
        footsteps1.Play();
    }
    private void Walk_Mud_Sound2()
    {
        footsteps2.Play();
    }
}
