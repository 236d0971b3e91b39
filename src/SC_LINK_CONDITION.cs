/*
 * Sets the animator's Ready parameter to 1 once the interact input starts while the object named
 * Player is inside this trigger, with no item or prompt involved.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SC_LINK_CONDITION : MonoBehaviour
{
    public AudioSource unfold;
    public Animator animator;
    float playerInCollider;
    float buttonPressed;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.name == "Player")
        {
            playerInCollider = 1f;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.name == "Player")
        {
            playerInCollider = 0f;
        }
    }

    public void Interact(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            buttonPressed = 1f;
            return;
        }
        // Phases other than started clear the press, so Update acts only between started and the
        // next callback.
        buttonPressed = 0f;
    }

    void Update()
    {
        if (buttonPressed == 1f && playerInCollider == 1f)
        {

            animator.SetFloat("Ready", 1f);

        }
    }

    private void UnfoldSound()
    {
        unfold.Play();
    }
}
