/*
 * Trades the wine for the bequille: the prompt arms only if the player enters while
 * sc_Wine.hasWine is true, and pressing interact there plays the bottle sound, swaps soldierWith
 * for soldierWithout and sets hasBequille, which SC_Item_Check_Bequille checks before arming its
 * own prompt.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SC_ItemCheck_Wine : MonoBehaviour
{
    [SerializeField] private SC_WINE sc_Wine;

    public AudioSource bottle;

    float playerInCollider;
    public GameObject soldierWith;
    public GameObject soldierWithout;
    public GameObject overlay;
    public GameObject wineLogo;
    public GameObject bequilleLogo;
    public GameObject bubbleSpeak;
    float buttonPressed;
    public bool hasBequille;

    void OnTriggerEnter2D(Collider2D collision)
    {
        // hasWine is checked only on entry, so getting the wine while already inside does not arm
        // this trigger until the player leaves and re-enters.
        if (collision.transform.name == "Player" && sc_Wine.hasWine)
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
        // Only started sets the flag, and every other phase clears it.
        buttonPressed = 0f;
    }

    void Update()
    {
        if(buttonPressed == 1f && playerInCollider == 1f)
        {
            overlay.SetActive(false);
            // Holding the button keeps running this block and replays the bottle sound.
            sc_Wine.hasWine = false;
            wineLogo.SetActive(false);
            bottle.Play();
            bequilleLogo.SetActive(true);
            Debug.Log("No Wine");
            bubbleSpeak.SetActive(false);
            soldierWith.SetActive(false);
            soldierWithout.SetActive(true);
            hasBequille = true;
        }
    }
}
