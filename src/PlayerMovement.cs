/*
 * Moves a CharacterController from keyboard input: walking, running with Shift while W is held,
 * jumping, and crouching with Left Control. A sphere check at groundCheck decides whether the
 * character is grounded. Each frame, horizontal motion and the accumulated vertical velocity go to
 * the controller in two separate Move calls. Rigidbodies the controller bumps into are pushed
 * sideways. The speed field carries over between frames and is reassigned only in some cases; with
 * isAI set, only the ground check runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public CharacterController controller;

    public float speed = 13f;
    private float walkSpeed; //to reset movement speed if shift key isn't down after pressing "W"/Running
    public float runSpeed = 30f;

    public float gravity = -9.81f;
    public float jumpHeight = 3f;

    [SerializeField]
    private bool isAI;

    [SerializeField]
    private float pushPower = 2f;

    [SerializeField]
    private GameObject playerBody;
    [SerializeField]
    private float crouchingSpeed;

    public Transform groundCheck;
    public float groundDistance = 0.3f;
    public LayerMask groundMask;


    /// <summary>
    /// Only its y component is ever set; horizontal motion goes through move instead.
    /// </summary>
    Vector3 velocity;
    bool isGrounded;
    bool isCrouching = false;
    // Start is called before the first frame update
    void Start()
    {
        walkSpeed = speed;
    }
    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Called by the CharacterController during Move for each collider it touches.
        Rigidbody body = hit.collider.attachedRigidbody;
        if (body == null || body.isKinematic) //check for collisions against rigidbodies
            return;

        if (hit.moveDirection.y < -0.3) //check for pushes from above
            return;

        // Calculate push direction from move direction, zero y motion.
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0, hit.moveDirection.z);

        // Apply the push
        body.velocity = pushDir * pushPower;
    }
    IEnumerator CrouchTimer(float time, bool crouchDown)
    {
        if(crouchDown == true)
        {
            yield return new WaitForSeconds(time);
        }
        else
        {
            yield return new WaitForSeconds(time);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Grounded means some collider on groundMask lies within groundDistance of groundCheck;
        // there is no other ground test.
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);

        if (isGrounded && velocity.y < 0)
        {
            // Resets the fall speed on landing; keeping it slightly negative rather than zero
            // still moves the controller down toward the ground each frame.
            velocity.y = -2f;
        }
        
        if (isAI == false)
        {
            float x = Input.GetAxis("Horizontal");
            float z = Input.GetAxis("Vertical");

            Vector3 move = transform.right * x + transform.forward * z; //gets x or y axis and moves player towards that direction -1 to 1 (lets say -1 = W, S =1)

            if (Input.GetButtonDown("Jump") && isGrounded)
            {
                // From v² = 2gh: with jumpHeight 3 and gravity -9.81, v = sqrt(58.86) ≈ 7.67.
                velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
            }
            // In the air neither branch usually applies, so the speed chosen on the ground carries
            // through a jump.
            if(Input.GetKey(KeyCode.LeftShift) && isGrounded == true && Input.GetKey("w") && isCrouching == false)
            {
                speed = runSpeed;
            }
            else if((isCrouching == false && isGrounded == true) || (Input.GetKey("a") && Input.GetKey("w") == false) || (Input.GetKey("s") || Input.GetKey("d") && Input.GetKey("w") == false))//key check uses isGrounded so crouchboost isnt applied in air
            {
                // && binds tighter than ||, so the last clause reads S, or D without W. While
                // crouched the first clause fails, so the halved crouch speed stays until one of
                // the A, S or D cases resets it.
                speed = walkSpeed;
            }

            // Uses the speed chosen above; a crouch started below changes speed only from the next
            // frame.
            controller.Move(move * speed * Time.deltaTime);

            //y axis movement for physics
            velocity.y += gravity * Time.deltaTime;
            // velocity.y is a speed, so multiplying by deltaTime again here gives the distance
            // fallen this frame.
            controller.Move(velocity * Time.deltaTime);

            // GetKey is true on every held frame, but the isCrouching check lets this branch run
            // once per press.
            if (Input.GetKey(KeyCode.LeftControl) && isCrouching == false)
            {
                isCrouching =  true;
                controller.height = 1.5f;
                playerBody.transform.localScale = new Vector3(1, 0.75f, 1);
                // One Lerp step in one frame moves only the fraction deltaTime × crouchingSpeed of
                // the 0.75 drop; for example, crouchingSpeed 10 at 60 fps moves 0.75 × 10/60 =
                // 0.125.
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y - 0.75f, transform.position.z), Time.deltaTime * crouchingSpeed);
                // These assignments replace the ones just above in the same frame, so a crouched
                // character ends at height 1 and half body scale.
                controller.height = 1;
                playerBody.transform.localScale = new Vector3(1, 0.5f, 1);
                if (isGrounded)
                {
                    // Halved only when the crouch starts on the ground; for example, walkSpeed 13
                    // gives 6.5.
                    speed = walkSpeed / 2;
                }
            }
            else if(Input.GetKeyUp(KeyCode.LeftControl) && isCrouching == true)
            {
                // Runs on the frame Left Control is released and ends at full height 2 and scale
                // 1.
                isCrouching = false;
                controller.height = 1.5f;
                playerBody.transform.localScale = new Vector3(1, 0.75f, 1);
                // Moves toward a point 0.25 above, again by only one Lerp step's fraction of the
                // distance.
                transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, transform.position.y + 0.25f, transform.position.z), Time.deltaTime * crouchingSpeed);
                controller.height = 2;
                playerBody.transform.localScale = new Vector3(1, 1, 1);
            }
        }
    }
}
