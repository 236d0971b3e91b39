/*
 * Holds one AudioSource and plays it when UnfoldSound is invoked.
 */
using UnityEngine;

public class SC_Play_Single : MonoBehaviour
{
    public AudioSource unfold;
    private void UnfoldSound()
    {
        unfold.Play();
    }
}
