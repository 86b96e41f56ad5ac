/*
 * Lets the player toggle a Light with the F key and plays the object's AudioSource each time;
 * objects marked isAI ignore the key. A 0.2-second coroutine re-arms the toggle, so holding F
 * flips the light about five times a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flashlight : MonoBehaviour
{
    private bool canSwitch = true;
    private Light light;
    [SerializeField]
    private AudioSource flSound;
    [SerializeField]
    private bool isAI;

    // Start is called before the first frame update
    void Start()
    {
        light = gameObject.GetComponent<Light>();
        flSound = gameObject.GetComponent<AudioSource>();
        if (isAI == false)
        {
            // Non-AI lights start in the opposite state to the one set in the scene.
            light.enabled = !light.enabled;
        }
    }
    IEnumerator LightTimer()
    {
        yield return new WaitForSeconds(0.2f);
        canSwitch = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("f") && canSwitch && isAI == false)
        {
            canSwitch = false;
            flSound.Play();
            light.enabled = !light.enabled;
            StartCoroutine(LightTimer());
        }
    }
}
