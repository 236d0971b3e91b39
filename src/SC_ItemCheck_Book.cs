/*
 * Runs the book interaction: entering the trigger as Player shows a prompt, and pressing interact
 * there hides the prompts, swaps papySleep for papyAwake, hides the player and switches from
 * camera1 to camera2. Interact and the trigger callbacks only set the two float flags, and Update
 * reads them each frame and does the work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class SC_ItemCheck_Book : MonoBehaviour
{

    public Animator papyAnimator;
    public Animator fauteuilAnimator;
    public GameObject camera1;
    public GameObject camera2;
    public GameObject player;
    public GameObject papyAwake;
    public GameObject papySleep;
    public GameObject overlay;
    public GameObject fond;
    public GameObject bookLogo;
    public GameObject bubbleSpeak;
    /// <summary>
    /// Both flags are used as booleans, where 1 means set and 0 means clear.
    /// </summary>
    float buttonPressed;
    float playerInCollider;
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.name == "Player")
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
        if(context.started)
        {
            buttonPressed = 1f;
            return;
        }
        // Any callback other than started, such as performed or canceled, clears the press.
        buttonPressed = 0f;
    }

    void Update()
    {
        if(buttonPressed == 1f && playerInCollider == 1f)
        {
            
            overlay.SetActive(false);
            bookLogo.SetActive(false);
            bubbleSpeak.SetActive(false);
            papySleep.SetActive(false);
            papyAwake.SetActive(true);
            player.SetActive(false);
            camera1.SetActive(false);
            camera2.SetActive(true);
            // Both coroutines start together, so Boom is set 0.2 s and fond is shown 0.5 s after
            // the press.
            StartCoroutine(FinalCooldown());
            StartCoroutine(Fauteuil());

        }
    }

    IEnumerator FinalCooldown()
    {
        yield return new WaitForSeconds(0.5f);
        fond.SetActive(true);
    }

    IEnumerator Fauteuil()
    {
        yield return new WaitForSeconds(0.2f);
        fauteuilAnimator.SetFloat("Boom", 1);
    }

    
}
