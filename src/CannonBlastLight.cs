/*
 * Waits 0.2 seconds after Awake, then turns the light on and dims it by fadingSpeed per second
 * until the next step would drop below zero, then destroys the object.
 */
using UnityEngine;

public class CannonBlastLight : MonoBehaviour
{
    private float startTime;

    public float fadingSpeed;

    private void Awake()
    {
        startTime = Time.time;
    }

    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        if (Time.time > startTime + 0.2f)
        {
            light.enabled = true;
            // For example, intensity 2 with fadingSpeed 4 fades out in about half a second.
            if ((light.intensity - Time.deltaTime * fadingSpeed) < 0)
            {
                light.intensity = 0;
                Destroy(gameObject);
            }
            else
                light.intensity -= Time.deltaTime * fadingSpeed;
        }
    }

}
