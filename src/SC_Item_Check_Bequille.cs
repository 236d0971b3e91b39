/*
 * Uses the bequille: the prompt arms only when the player enters while checkWine.hasBequille is
 * true, and pressing interact there consumes it, plays the wood sound, sets completed, activates
 * Link and sets the animator's Ready parameter to 1.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;


public class SC_Item_Check_Bequille : MonoBehaviour
{
    /// <summary>
    /// Source of hasBequille, which is read on trigger entry and cleared after use.
    /// </summary>
    [SerializeField] private SC_ItemCheck_Wine checkWine;
    public AudioSource woodBequi;
    public Animator animator;
    public AudioSource unfold;
    float playerInCollider;

    public GameObject Link;
    public GameObject overlay;
    public GameObject bequilleLogo;
    public GameObject bubbleSpeak;
    float buttonPressed;
    public bool completed;

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.name == "Player" && checkWine.hasBequille)
        {
            playerInCollider = 1f;
            overlay.SetActive(true);
            Debug.Log("Final");
        }
     }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.transform.name == "Player")
        {
            playerInCollider = 0f;
            overlay.SetActive(false);
            Debug.Log("combat");

        }
    }

    public void Interact(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            buttonPressed = 1f;
            return;
        }
        // A press counts only from the started callback, and other phases clear it.
        buttonPressed = 0f;
    }

    void Update()
    {
        if (buttonPressed == 1f && playerInCollider == 1f)
        {
            overlay.SetActive(false);
            // Clearing it stops a later entry from arming the prompt again, while playerInCollider
            // stays 1 until exit.
            checkWine.hasBequille = false;
            bequilleLogo.SetActive(false);
            woodBequi.Play();
            completed = true;
            Debug.Log("No Bequille");
            Link.SetActive(true);
            animator.SetFloat("Ready", 1f);
            
        }
    }

    private void UnfoldSound()
    {
        unfold.Play();
    }
}
