/*
 * Shows one of three weapon objects and cycles through them with the mouse wheel, wrapping at both
 * ends; startingWeapon holds the current index. Each switch locks further switching for half a
 * second through canSelect, which ShootControl also clears while a gun cannot fire. The H key
 * toggles the static hideBholes flag, which Bullet reads before spawning a hole, with its own
 * half-second debounce.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSelect : MonoBehaviour
{
    [SerializeField]
    private int startingWeapon;
    [SerializeField]
    private GameObject[] weapons = new GameObject[3];

    public bool canSelect = true;
    private bool canHide = true;
    /// <summary>
    /// Starts true, so no holes are spawned until H is first pressed.
    /// </summary>
    public static bool hideBholes = true;

    /// <summary>
    /// True while a SelectTimer is pending, so the final else branch cannot reopen selection before
    /// the 0.5 seconds are up.
    /// </summary>
    private bool coroutineStarted = false;

    private void Awake()
    {
        // The indexes 0 to 2 are fixed, so weapons needs at least three entries and startingWeapon
        // must be 0, 1 or 2.
        for(int i = 0; i < 3; i++)
        {
            if(i != startingWeapon)
            {
                weapons[i].SetActive(false);
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }
    IEnumerator SelectTimer(float time)
    {
        yield return new WaitForSeconds(time);
        canSelect = true;
        coroutineStarted = false;
    }
    IEnumerator HideTimer(float time)
    {
        yield return new WaitForSeconds(time);
        canHide = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("h") && canHide == true)
        {
            hideBholes = !hideBholes;
            canHide = false;
            StartCoroutine(HideTimer(0.5f));
        }
        if(Input.GetAxis("Mouse ScrollWheel") > 0 && canSelect == true)
        {
            weapons[startingWeapon].SetActive(false);//deactivate
            // Scrolling up cycles 0 → 1 → 2 → 0; scrolling down runs the other way.
            if (startingWeapon == 2)
            {
                startingWeapon = 0;
            }
            else
            {
                startingWeapon++;
            }
            weapons[startingWeapon].SetActive(true);//activate
            canSelect = false;
            coroutineStarted = true;
            StartCoroutine(SelectTimer(0.5f));
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0 && canSelect == true)
        {
            weapons[startingWeapon].SetActive(false);//deactivate
            if (startingWeapon == 0)
            {
                startingWeapon = 2;
            }
            else
            {
                startingWeapon--;
            }
            weapons[startingWeapon].SetActive(true);//activate
            canSelect = false;
            coroutineStarted = true;
            StartCoroutine(SelectTimer(0.5f));
        }
        else
        {
            // With no timer pending, canSelect is set to true on every idle frame, so a lock set
            // by ShootControl lasts only while it keeps setting it.
            if(coroutineStarted == false)
            {
                canSelect = true;
            }
        }
    }
}
