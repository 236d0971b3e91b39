/*
 * Shows the bubble object while the object named Player is inside this trigger and hides it
 * otherwise; it starts hidden.
 */
using UnityEngine;

public class SC_Bubbles : MonoBehaviour
{
    public GameObject bubble;

    // Start is called before the first frame update
    void Start()
    {
        bubble.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.name == "Player")
        {
            bubble.SetActive(true);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.name == "Player")
        {
            bubble.SetActive(false);
        }
    }

    /// <summary>
    /// Toggles the bubble by its own active flag, so each call flips it, e.g. hidden becomes shown.
    /// </summary>
    void ActivateObject()
    {
        if(!bubble.activeSelf)
        {
            bubble.SetActive(true);
        }else
        {
            bubble.SetActive(false);
        }
        
    }
}
