/*
 * Moves a walking character each frame from the cross-platform joystick axes. The vertical axis
 * moves it forward or backward along its facing, the horizontal axis turns it, and its own gravity
 * keeps it on the ground. Animator flags and a looping footstep sound follow the Idle or Walk
 * state. The sound is only started or stopped when that state changes.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(CharacterController))]

public class PlayerController : MonoBehaviour
{
    private CharacterController charController;
    public Vector3 movement;
    private float verticalSpeed;

    private Transform _transform;
    private Animator animator;

    private bool walk;
    private bool idle;
    private AudioSource audioSource;

    private PlayerState playerState;
    private PlayerState currentState;

    [SerializeField]
    private float moveSpeed = 6.0f;
    [SerializeField]
    private float rotationSpeed = 6.0f;
    [SerializeField]
    private float minVerticalSpeed = -1.5f;
    [SerializeField]
    private float gravity = -9.8f;
    [SerializeField]
    private float terminalvelocity = -10.0f;
    private float animationSpeed = 1f;


    enum PlayerState {Idle, Walk};

	void Start ()
    {
        charController = GetComponent<CharacterController>();
        verticalSpeed = minVerticalSpeed;
        _transform = transform;
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        playerState = PlayerState.Idle;
        currentState = playerState;
	}

	void Update ()
    {
        float v = CrossPlatformInputManager.GetAxis("Vertical");
        bool backward = v < 0;
        // The horizontal axis is negated while v is below zero, so the same stick side turns the
        // character the other way when backing up.
        float h = v < 0 ? -CrossPlatformInputManager.GetAxis("Horizontal") : CrossPlatformInputManager.GetAxis("Horizontal");

        if (v != 0)
        {
            walk = true;
            playerState = PlayerState.Walk;
            idle = false;
            animationSpeed = backward ? -1f : 1f;
            movement = _transform.forward * v * moveSpeed;
        }
        else
        {
            walk = false;
            idle = true;
            playerState = PlayerState.Idle;
            movement = Vector3.zero;
        }

        if (h != 0)
        {
            _transform.eulerAngles = new Vector3(0f, _transform.eulerAngles.y + rotationSpeed * h * Time.deltaTime, 0f);
            // Turning in place counts as walking for the animator and footstep sound, but idle
            // keeps the value set above, so both flags can be true.
            walk = true ;
            playerState = PlayerState.Walk;
        }

        if(charController.isGrounded)
        {
            // A small constant downward speed while grounded keeps Move pressing into the ground,
            // which is what isGrounded reports on.
            verticalSpeed = minVerticalSpeed;
        }
        else
        {
            // Falling speed grows by gravity each second and is capped at terminalvelocity; with
            // the defaults it goes from -1.5 to -10 in about 0.87 seconds.
            verticalSpeed += gravity * Time.deltaTime;
            if(verticalSpeed < terminalvelocity)
            {
                verticalSpeed = terminalvelocity;
            }
        }

        // Audio is only touched on a state change, so the looping clip is not restarted every
        // frame.
        if(currentState !=playerState)
        {
            if (playerState == PlayerState.Walk)
            {
                audioSource.loop = true;
                audioSource.volume = 0.7f;
                audioSource.Play();
                currentState = PlayerState.Walk;
            }
            else
            {
                audioSource.Stop();
                currentState = PlayerState.Idle;
            }
        }
        
        // The vertical speed is written in before scaling, so the whole vector is per second and
        // becomes a per-frame step once multiplied by deltaTime.
        movement.y = verticalSpeed;
        movement *= Time.deltaTime;
        charController.Move(movement);
        animator.SetBool("Idle", idle);
        animator.SetBool("Walk", walk);
        animator.SetFloat("Speed", animationSpeed);
    }
}
