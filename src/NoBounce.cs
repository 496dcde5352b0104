using UnityEngine;

[AddComponentMenu("Prisavio/Physics/NoBounce")]
[RequireComponent(typeof(Rigidbody))]
public class NoBounce : MonoBehaviour
{
    public bool mIsDebugDraw;
    public bool mIsXRelative;
    public bool mIsYRelative;
    public bool mIsZRelative;
    public float mSpring;
    public float mDamper;

    private Rigidbody mBounceBody;
    private Transform mTransform;

    void Awake()
    {
        mTransform = transform;
    }

    void OnDrawGizmos()
    {
        #if UNITY_EDITOR

        if (!Application.isPlaying)
        {
            mTransform = transform;

            Gizmos.color = Color.green;
            Vector3 localPosition = (mIsXRelative ? Vector3.right * mTransform.position.x : Vector3.zero) + 
                                    (mIsYRelative ? Vector3.up * mTransform.position.y : Vector3.zero) + 
                                    (mIsZRelative ? Vector3.forward * mTransform.position.z : Vector3.zero);

            if (mIsDebugDraw)
                Gizmos.DrawSphere(localPosition, transform.localScale.x);
        }

        #endif
    }
}
