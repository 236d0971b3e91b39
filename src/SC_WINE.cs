/*
 * Picks up the wine: while the object named Player is inside the trigger, starting the interact
 * input shows wineLogo, plays the bottle sound and sets hasWine, which SC_ItemCheck_Wine reads on
 * trigger entry.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SC_WINE : MonoBehaviour
{
    public GameObject overlay;
    public AudioSource bottle;
    float playerInCollider;
    float buttonPressed;

    public GameObject wineLogo;
    public bool hasWine;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.name == "Player")
        {
            playerInCollider = 1f;
            overlay.SetActive(true);
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.name == "Player")
        {
            playerInCollider = 0f;
            overlay.SetActive(false);
        }
    }

    public void Interact(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            buttonPressed = 1f;
            return;
        }
        // Any callback after started clears the press, which ends the pickup block in Update.
        buttonPressed = 0f;
    }

    void Update()
    {
        if (buttonPressed == 1f && playerInCollider == 1f)
        {
            wineLogo.SetActive(true);
            hasWine = true;
            bottle.Play();
            Debug.Log("Has Wine");
        }
    }
}
