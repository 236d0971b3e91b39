/*
 * Activates the walking duo object and destroys the papy object.
 */
using UnityEngine;

public class SC_FinalScene : MonoBehaviour
{
    public GameObject DuoWalking;
    public GameObject papy;

    void DestroySelf()
    {
        DuoWalking.SetActive(true);
        Destroy(papy);
    }
}
