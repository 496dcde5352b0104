/*
 * Logs the device's accelerometer reading to the console every frame.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Input/NoTilt")]
public class NoTilt : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        Debug.Log(Input.acceleration);
    }
}
