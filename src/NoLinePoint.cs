using UnityEngine;

[AddComponentMenu("Prisavio/Line/NoLinePoint")]
public class NoLinePoint : MonoBehaviour
{
    public bool mIsDebugDraw;
    public bool mIsTransformTranslated;
    public bool mIsOrientToLine;
    public bool mIsOrientSmoothed;
    public float mPercent = -1.0f;
    public float mRadius;
    public NoLine mLine;

    private float mDistance;
    private float mLastPercent;
    private int mIndex;
    private Transform mTransform;

    void Awake()
    {
        mTransform = transform;
    }

    public float radius
    {
        set { mRadius = value; }
    }

    public NoLine line
    {
        set { mLine = value; }
    }

    void Start()
    {
        mIndex = mTransform.GetSiblingIndex();
    }

    void OnDrawGizmos()
    {
        #if UNITY_EDITOR

        if (!Application.isPlaying)
        {
            mTransform = transform;
            mIndex = mTransform.GetSiblingIndex();

            if (mLine)
                TranslatePercentOfLine(mPercent);

            if (mIsDebugDraw)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(transform.position, mRadius);
            }
        }

        #endif
    }

    public void DrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(transform.position, mRadius);
    }

    void OnLineMoved()
    {
        TranslatePercentOfLine(mPercent);
    }

    public void Reset()
    {
        if (mLine)
        {
            mLine.HandleLineMoved -= OnLineMoved;
            mLine.HandleLineMoved += OnLineMoved;
            mLine.UpdateRotations();
        }

        TranslatePercentOfLine(mPercent);
    }

    void OnDestroy()
    {
        if (mLine)
            mLine.HandleLineMoved -= OnLineMoved;
    }

    public void TranslatePercentOfLine(float inPercent)
    {
        float lineDistance = 0.0f;
        float pointForwardDisance = 0.0f;

        int pointCount = mLine.transform.childCount;
        float[] distances = new float[pointCount];
        float totalDistance = 0.0f;
        for(int i = 0; i < pointCount - 1; i++)
        {
            distances[i] = Vector3.Distance(mLine.transform.GetChild(i).position, mLine.transform.GetChild(i + 1).position);
            totalDistance += distances[i];
        }

        for(int i = 0; i < pointCount; i++)
        {
            pointForwardDisance += distances[i];

            if(i == mIndex)
                lineDistance = inPercent * totalDistance;

            if(lineDistance >= pointForwardDisance - distances[i] &&
               lineDistance <= pointForwardDisance)
            {
                Vector3 handleAvg = (mLine.transform.GetChild(i).position + mLine.transform.GetChild(i + 1).position) * .5f;
                Vector3 pointVector = handleAvg - mTransform.parent.position;
                Quaternion quatAB = Quaternion.FromToRotation(Vector3.forward, pointVector);
                Vector3 handleVector = mLine.transform.GetChild(i + 1).position - mLine.transform.GetChild(i).position;
                Quaternion quatXZ = Quaternion.FromToRotation(quatAB * Vector3.right, handleVector.normalized);

                Vector3 newQuatV3 = Quaternion.Angle(quatAB, quatXZ) * pointVector.normalized;
                Quaternion newQuat = Quaternion.AngleAxis(Vector3.Angle(quatAB * Vector3.right, quatXZ * Vector3.right), newQuatV3);
            
                mDistance = lineDistance;

                mLine.SetRotationInfo(newQuat, i);

                if(mIsTransformTranslated)
                    mTransform.position += newQuat * (Vector3.right * (pointForwardDisance - lineDistance));
                else
                {
                    mTransform.position = handleAvg;
                    mTransform.rotation = mIsOrientToLine ? 
                                          (mIsOrientSmoothed ? 
                                          Quaternion.Slerp(mTransform.rotation, newQuat * mTransform.parent.rotation, mLine.transform.eulerAngles.y * Time.deltaTime) : 
                                          newQuat * mTransform.parent.rotation) : 
                                          Quaternion.identity;
                }

                break;
            }
        }

        if(inPercent >= 1.0f)
        {
            mTransform.position = mLine.transform.TransformPoint(mLine.transform.GetChild(pointCount - 1).localPosition);
        }
    }

    public void TranslateAlongLine(float inAmount)
    {
        TranslatePercentOfLine(mLastPercent = mPercent + inAmount);
        mPercent = mLastPercent;
    }

    void Update()
    {
        if (mIsOrientSmoothed)
        {
            TranslatePercentOfLine(mPercent);
        }
    }
}
