/*
 * Exposes a teleporter's Inspector-set destination Transform to the player controller.
 */
using UnityEngine;

public class SC_Teleportation : MonoBehaviour
{
    [SerializeField] private Transform destination;

    public Transform GetDestination()
    {
        return destination;
    }
    
}
