using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Prisavio/Line/NoSpline")]
public class NoSpline : MonoBehaviour
{
    float f, fd, fdd, fddd, fdd_per_2, fddd_per_2, fddd_per_6;
    float g, gd, gdd, gddd, gdd_per_2, gddd_per_2, gddd_per_6;
    float h, hd, hdd, hddd, hdd_per_2, hddd_per_2, hddd_per_6;
    float t, temp;

    public bool mIsDebugDrawLine;
    public bool mIsDebugDrawHandles;
    public float mHandleRadius;
    public int mSteps;

    [SerializeField] private Transform[] mHandles;

    private Transform mTransform;

#region Properties

    public Transform handle0 { set { mHandles[0] = value; } }
    public Transform handle1 { set { mHandles[1] = value; } }
    public Transform handle2 { set { mHandles[2] = value; } }
    public Transform handle3 { set { mHandles[3] = value; } }

#endregion

    private void ClampSteps()
    {
        mSteps = Mathf.Max(mSteps, 1);
    }

    private void FindHandles()
    {
        int count = transform.childCount;
        mHandles = new Transform[count];

        for (int i = 0; i < count; i++)
            mHandles[i] = transform.GetChild(i);
    }

    void OnDrawGizmos()
    {
#if UNITY_EDITOR

        if (!Application.isPlaying)
        {
            int count = transform.childCount;
            mHandles = new Transform[count];

            for (int i = 0; i < count; i++)
                mHandles[i] = transform.GetChild(i);
        }

#endif
    }

    public void SetHandles(Transform inHandle0, Transform inHandle1, Transform inHandle2, Transform inHandle3)
    {
        if(mHandles == null || mHandles.Length < 4)
            mHandles = new Transform[4];

        mHandles[0] = inHandle0;
        mHandles[1] = inHandle1;
        mHandles[2] = inHandle2;
        mHandles[3] = inHandle3;
    }
}
