using UnityEngine;
using Mirror;

public class PlayerMovement : NetworkBehaviour
{
    //a scipt for handling movement behaviours of a player with players authority

    [Header("Movement Variables")]
    [SerializeField] private float jumpForce;
    /// <summary>
    /// Half-height 1 plus 0.4 gives a 1.4 ground ray; the slope ray reaches 1.5.
    /// </summary>
    private float playerHeight = 2f;

    //Rigidbody and relevant movement behavioural support
    [SerializeField] 
    private float aerialMovementSpeed;
    [SerializeField] 
    private Rigidbody rb;
    [SerializeField] 
    private NetworkIdentity networkIdentity;
    Vector3 moveDirection;
    Vector3 slopeMoveDirection;
    float accelerationMultiplier;
    bool isGrounded;
    RaycastHit slopeHit;
    float slopeAngle;
    bool onSlope;
    bool jumpPressed;

    [Header("Player Look Variables")]
    [SerializeField] private float sensX = 100f;
    [SerializeField] private float sensY = 100f;
    [SerializeField]
    private GameObject cam;
    float xRotation = 0f;
    float yRotation = 0f;


    // Start is called before the first frame update
    void Start()
    {
        

        //Locks the players cursor at the start
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;


    }


    void Update()
    {
        //only run Update in the client who is authorized over the player
        if (!networkIdentity.isLocalPlayer)
        {
            return;
        }

        //an if statement to unlock cursor when you press the escape button.
        if (Input.GetKey(KeyCode.Escape))
        {
            Cursor.lockState = CursorLockMode.None;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
        }

        //a if statement to move faster with left shift key pressed
        if (Input.GetKey(KeyCode.LeftShift))
        {
            accelerationMultiplier = 0.8f;
        }
        else
        {
            accelerationMultiplier = 0.6f;
        }


        //setting the boolean variable to true if players feet is a little bit off from the floor
        isGrounded = Physics.Raycast(transform.position, Vector3.down, (playerHeight / 2) + 0.4f);

        // GetKeyDown is true for one frame only; |= holds a press made between physics steps until
        // Movement consumes it.
        jumpPressed |= Input.GetKeyDown(KeyCode.Space);

        //shooting a raycast downwards and finding the angle of the slope the player is standing at.
        //setting the boolean variable to true if player is standing on a slop which is above 10 degrees
        //Setting the new slope direction to player dierction while incorporating the slope they are standing at
        if (Physics.Raycast(transform.position, Vector3.down, out slopeHit, (playerHeight / 2) + 0.5f))
        {
            // The angle between hit normal and up is the ground tilt, e.g. 0 on flat floor; 10
            // degrees or more counts as a slope.
            slopeAngle = Vector3.Angle(slopeHit.normal, Vector3.up);

            if (slopeAngle >= 10)
            {
                onSlope = true;
            }
            else
            {
                onSlope = false;
            }
        }
        else
        {
            // slopeHit keeps its last value on a miss, so slopeMoveDirection projects onto the
            // previous normal.
            onSlope = false;
        }

        //new vecotr for the slope in a new direction
        slopeMoveDirection = Vector3.ProjectOnPlane(moveDirection, slopeHit.normal);

        // moveDirection here comes from the last FixedUpdate.
        ControlDrag();

        PlayerLook();


    }

    //running Movement method in FixedUpdate
    void FixedUpdate()
    {
        // FixedUpdate runs on every instance; Movement checks isLocalPlayer itself.
        Movement();
    }

    void Movement()
    {
        //getting local horizontal and vertical inputs
        if (networkIdentity.isLocalPlayer)
        {
            float x = Input.GetAxis("Horizontal");
            float z = Input.GetAxis("Vertical");

            //using forward and right vectors to set current moving direction
            moveDirection = transform.forward * z + transform.right * x;

            //checking to see all the conditions
            //check if grounded and not on slope
            //check if grounded and on slope
            //if in the air and not on a slope
            if (isGrounded == true && onSlope == false)
            {
                // An impulse is added every physics step, so the drag set in ControlDrag is what
                // limits speed.
                rb.AddForce(moveDirection * accelerationMultiplier, ForceMode.Impulse);
            }
            else if (onSlope == true && isGrounded == true)
            {
                rb.AddForce(slopeMoveDirection * accelerationMultiplier, ForceMode.Impulse);
            }
            else if (isGrounded == false && onSlope == false)
            {
                // Airborne while onSlope is true matches no branch and gets no movement force.
                rb.AddForce(moveDirection * accelerationMultiplier * aerialMovementSpeed, ForceMode.Impulse);
            }

            //checking to see if the player has pressed the spacebar and jump happens
            //spacebar
            if (jumpPressed && isGrounded == true)
            {
                rb.AddForce(transform.up * jumpForce, ForceMode.Impulse);
            }
            // Cleared each step, so a press triggers one jump and is dropped if not grounded.
            jumpPressed = false;
        }

    }

    void ControlDrag()
    {
        //setting different drag forces for different conditions
        if (isGrounded == true)
        {
            // Higher drag on the ground stops the player faster than in the air.
            rb.drag = 6;
        }
        else
        {
            rb.drag = 2;
        }
    }

    void PlayerLook()
    {
        //getting vertical and horizontal mouse inputs
        float mouseX = Input.GetAxis("Mouse X");
        float mouseY = Input.GetAxis("Mouse Y");

        // Mouse axes are per-frame deltas, so no Time.deltaTime factor is applied.
        yRotation += mouseX * sensX;
        // Subtracted so moving the mouse up pitches the camera up.
        xRotation -= mouseY * sensY;

        //setting the players x camera Rotation to prevent it from doing 360 degree
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);

        //setting the x and y rotations in the player camera
        cam.transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        // Yaw turns the whole body so transform.forward in Movement follows the view; pitch stays
        // on the camera.
        transform.rotation = Quaternion.Euler(0f, yRotation, 0f);
    }
}
