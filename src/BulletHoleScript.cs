/*
 * Removes the object it is attached to two seconds after it starts, through a timed coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletHoleScript : MonoBehaviour
{
    IEnumerator Lifespan(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(this.gameObject);
    }
    void Start()
    {
        StartCoroutine(Lifespan(2f));     
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
