/*
 * Moves a gun model around its starting local position. Each frame, non-AI guns sway toward an
 * offset proportional to mouse movement, and ShootControl calls ShakeGun to kick the gun toward a
 * recoil offset. Both ease from the current position with Vector3.Lerp, so later sway steps pull
 * the gun back after a kick.
 */
using UnityEngine;

public class GunShakeScript : MonoBehaviour
{
    //sway
    private Vector3 initialPos;
    private Quaternion initialRot;
    public float swayAmount;
    public float swaySmooth;
    [SerializeField]
    private bool isAI;

    // Start is called before the first frame update
    void Start()
    {
        initialPos = transform.localPosition; //gun's local initial transform
        initialRot = transform.localRotation;
    }
    public void ShakeGun(Vector3 shakePos, Vector3 shakeRot, float posAmount, float rotAmount)
    {
        // Lerp clamps t to 1, so at 60 fps (100/60 ≈ 1.67) the gun jumps straight to the kick
        // offset.
        transform.localPosition = Vector3.Lerp(transform.localPosition, initialPos + shakePos, Time.deltaTime * 100);
    }
    public void ReturnToPos()
    {
        if(transform.localPosition != initialPos)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, initialPos, Time.deltaTime * 10);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (isAI == false)
        {
            float swayX = Input.GetAxis("Mouse X") * swayAmount;
            float swayY = Input.GetAxis("Mouse Y") * swayAmount;

            Vector3 finalMovementVector = new Vector3(swayX, swayY, 0);
            transform.localPosition = Vector3.Lerp(transform.localPosition, initialPos + finalMovementVector, Time.deltaTime * swaySmooth);
        }
    }
}
