using UnityEngine;

[AddComponentMenu("Prisavio/Utility/NoLateUpdate")]
public class NoLateUpdate : MonoBehaviour
{
    public Transform mTransform1;
    public Transform mTransform2;

    void LateUpdate()
    {
        // Brings the second transform to the first once every Update has run.
        mTransform2.position = mTransform1.position;
    }
}
