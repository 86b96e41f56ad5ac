/*
 * Turns the view with the mouse for the player, or aims an AI at the object tagged Player. Mouse Y
 * pitches this transform within ±90 degrees, while Mouse X yaws the separate playerBody, so
 * looking up or down never tilts the body.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    [SerializeField]
    private float mouseSensitivity;

    [SerializeField]
    private bool isAI;

    private GameObject player;

    public Transform playerBody;
    private float xRotation = 0f;
    
    
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (isAI == false)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isAI == false)
        {
            float moveX = Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime;
            float moveY = Input.GetAxis("Mouse Y") * mouseSensitivity * Time.deltaTime;

            // Subtracting makes pushing the mouse up look up; the clamp stops the view flipping
            // over.
            xRotation -= moveY;
            xRotation = Mathf.Clamp(xRotation, -90f, 90f);

            transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);

            playerBody.Rotate(Vector3.up * moveX);
        }
        else if (isAI == true)
        {
            // The target's height is replaced by this object's own, so the AI turns only around
            // the vertical axis.
            transform.LookAt(new Vector3(player.transform.position.x, transform.position.y, player.transform.position.z));
        }

    }
}
