/*
 * Keeps one instance; Awake destroys the object of any later copy, and Update does nothing.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Input/NoTouch")]
public class NoTouch : MonoBehaviour
{
    private static NoTouch sInstance;

    void Awake()
    {
        if (sInstance == null)
            sInstance = this;
        else if (sInstance != this)
            Destroy(gameObject);
    }

    void Update()
    {
	}
}
