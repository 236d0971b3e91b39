/*
 * Pushes the body right at 9 units per second on start, then freezes all its motion after 15
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SC_MOVEMENTFINAL : MonoBehaviour
{
    public Rigidbody2D rb;
    void Start()
    {
        rb.velocity = new Vector2(9f, 0f);
        StartCoroutine(FinalWalk());
    }

    IEnumerator FinalWalk()
    {
        yield return new WaitForSeconds(15);
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
    }
}
