using UnityEngine;

public class LightButton : MonoBehaviour
{
    [SerializeField]
    private Light light;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Any collision toggles the light, whatever the object that hits it.
        light.enabled = !light.enabled;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
