using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField]
    private float lifetime = 3.5f;

    private AudioSource audBullet;
    [SerializeField]
    private GameObject bulletHole;

    private Rigidbody rb;
    [SerializeField]
    private float speed;
    private float bVelocity;

    [SerializeField]
    private Vector3[] prevPosition = new Vector3[2];
    private Quaternion[] prevRotation = new Quaternion[2];

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        audBullet = GetComponent<AudioSource>();
    }
    private void Start()
    {
        // Force is applied once; speed acts as an impulse scale along the local negative X axis.
        rb.AddForce(-transform.right * speed);
        // Until two physics steps have passed, the history holds the starting pose.
        prevPosition[0] = prevPosition[1] = rb.position;
        prevRotation[0] = prevRotation[1] = rb.rotation;
        // A bullet that hits nothing is gone after its lifetime.
        StartCoroutine(bulletLifespan(lifetime));
    }
    void OnCollisionEnter(Collision collision)
    {
        // Fallback destroy after 0.1 seconds, so a bullet that touches the player still
        // disappears.
        StartCoroutine(bulletLifespan(0.1f));
        if (collision.collider.tag != "Player")
        {
            // Played at the hit point, so destroying the bullet below does not cut the sound off.
            AudioSource.PlayClipAtPoint(audBullet.clip, transform.position);
            if (WeaponSelect.hideBholes == false)
            {
                // The hole is placed at the position from two physics steps back, so it sits
                // before the contact point rather than inside the surface.
                Instantiate(bulletHole, prevPosition[1], prevRotation[1]);
            }
            Destroy(this.gameObject);
        }
    }
    IEnumerator bulletLifespan(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }

    void FixedUpdate()
    {
        // Shift the two-slot history each physics step; slot 0 is the latest pose, slot 1 the one
        // before it.
        prevPosition[1] = prevPosition[0];
        prevPosition[0] = rb.position;
        prevRotation[1] = prevRotation[0];
        prevRotation[0] = rb.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
