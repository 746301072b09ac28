/*
 * Every frame, rolls the object about its forward axis so its top faces the main camera.
 */
using UnityEngine;

public class SpriteLookAt : MonoBehaviour
{
    void Update()
    {
        transform.LookAt(transform.position + transform.forward, -Camera.main.transform.forward);
    }
}
