/*
 * Moves the player sideways from the raw horizontal axis, turns it to face the direction of
 * travel, and teleports it when the teleport input starts inside a Teleporter trigger. Update
 * samples input and FixedUpdate applies it to the rigidbody through the shared horizontal field,
 * while the trigger callbacks keep currentTeleporter up to date for UseTeleporter.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class SC_Character_Controller : MonoBehaviour
{
    public float speed = 8f;
    private bool isFacingRight = true;
    public AudioSource ladderTransition;
    public Animator animator;

    private float horizontal;

    private GameObject currentTeleporter;

    [SerializeField] public Rigidbody2D rb;
    [SerializeField] public Transform groundCheck;
    [SerializeField] public LayerMask groundlayer;

    // Start is called before the first frame update
    private void Start()
    {
        // Replaces any Animator assigned in the Inspector with the one on this object.
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    private void Update()
    {
        horizontal = Input.GetAxisRaw("Horizontal");

        animator.SetFloat("Speed", Mathf.Abs(horizontal));

        Flip();

    }
    private void FixedUpdate()
    {
        // Only x is driven, e.g. axis -1 at speed 8 gives -8, while y keeps its current value.
        rb.velocity = new Vector2(horizontal * speed, rb.velocity.y);
    }

    private void Flip()
    {
        if (isFacingRight && horizontal < 0f || !isFacingRight && horizontal > 0f)
        {
            isFacingRight = !isFacingRight;
            transform.Rotate(0f, 180f, 0f);
        }
    }


    public void Teleport(InputAction.CallbackContext context)
    {
        if (context.started)
        {
            UseTeleporter();
            return;
        }

        Debug.Log("Oups");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Teleporter"))
        {
            currentTeleporter = collision.gameObject;
        }

    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving a teleporter other than the stored one keeps the stored one.
        if (collision.CompareTag("Teleporter") && collision.gameObject == currentTeleporter)
        {
            currentTeleporter = null;
        }

    }

    private void UseTeleporter()
    {
        if (currentTeleporter != null)
        {
            transform.position = currentTeleporter.GetComponent<SC_Teleportation>().GetDestination().position;
            ladderTransition.Play();
        }
    }

}
