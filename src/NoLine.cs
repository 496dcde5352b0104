using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Prisavio/Line/NoLine")]
public class NoLine : MonoBehaviour
{
	public delegate void OnLineMoved();

	public event OnLineMoved HandleLineMoved;

	public bool mIsDrawNormals;
	public float mNormalSize;
	public Section mSection;
	[HideInInspector] public Position[] mPositions;
	[HideInInspector][SerializeField] private float mDistance;
	[HideInInspector][SerializeField] private float[] mDistances;
	private List<RotationInfo> mRotationInfos;
	[SerializeField][HideInInspector] private Quaternion mLastRotation;
	[HideInInspector][SerializeField] private Quaternion[] mRotations;
	[HideInInspector][SerializeField] private Quaternion[] mWorldRotations;
	[HideInInspector][SerializeField] private Vector3[] mLocalPositions;
    [HideInInspector][SerializeField] private Transform mTransform;

	void Awake()
	{
		mTransform = transform;

		// Computes at start what the editor keeps serialized for the line.
		UpdateRotations();
		UpdateDistances();
		UpdatePositions();
		mLastRotation = mTransform.rotation;
	}

    public Vector3[] points
    {
        set
        {
            for (int i = 0; i < value.Length; i++)
                value[i] = mTransform.TransformPoint(value[i]);

            SetPositions(value);
        }
    }

    public void GetNearestPosition(Vector3 inPosition, out Vector3 outPosition, out Vector3 outDirection)
    {
        FindNearest(inPosition, out outPosition, out outDirection);
    }

    public float GetDistanceFromEnd(Vector3 inPosition)
    {
        Vector3 position, direction;
        return GetLength() - FindNearest(inPosition, out position, out direction);
    }

    public void GetPointComponents(int inIndex, out Vector3 outA, out Vector3 outB, out Vector3 outP)
    {
        outA = mPositions[inIndex].mPosition;
        outB = mPositions[inIndex + 1].mPosition;
        outP = (outB - outA).normalized;
    }

    public Vector3 GetRight(float inDistance, float inAmount)
    {
        Vector3 direction;
        GetPointAtDistance(inDistance, out direction);
        return Vector3.Cross(Vector3.up, direction).normalized * inAmount;
    }

    public Vector3 GetLeft(float inDistance, float inAmount)
    {
        return -GetRight(inDistance, inAmount);
    }

    public float GetLength()
    {
        float length = 0.0f;
        for (int i = 1; i < mPositions.Length; i++)
            length += Vector3.Distance(mPositions[i - 1].mPosition, mPositions[i].mPosition);
        return length;
    }

    // Past either end the point stays on the end of the line.
    public Vector3 GetPointAtDistance(float inDistance, out Vector3 outDirection)
    {
        outDirection = Vector3.forward;
        for (int i = 1; i < mPositions.Length; i++)
        {
            Vector3 segment = mPositions[i].mPosition - mPositions[i - 1].mPosition;
            float length = segment.magnitude;
            outDirection = segment.normalized;

            if (inDistance <= length || i == mPositions.Length - 1)
                return mPositions[i - 1].mPosition + outDirection * Mathf.Clamp(inDistance, 0.0f, length);

            inDistance -= length;
        }
        return mPositions[0].mPosition;
    }

    // Returns the distance along the line of the nearest point.
    private float FindNearest(Vector3 inPosition, out Vector3 outPosition, out Vector3 outDirection)
    {
        float nearest = float.MaxValue;
        float along = 0.0f;
        float nearestAlong = 0.0f;
        outPosition = mPositions[0].mPosition;
        outDirection = Vector3.forward;

        for (int i = 1; i < mPositions.Length; i++)
        {
            Vector3 start = mPositions[i - 1].mPosition;
            Vector3 segment = mPositions[i].mPosition - start;
            float length = segment.magnitude;
            float t = length > 0.0f ? Mathf.Clamp01(Vector3.Dot(inPosition - start, segment) / (length * length)) : 0.0f;
            Vector3 point = start + segment * t;

            if ((inPosition - point).sqrMagnitude < nearest)
            {
                nearest = (inPosition - point).sqrMagnitude;
                outPosition = point;
                outDirection = segment.normalized;
                nearestAlong = along + length * t;
            }
            along += length;
        }
        return nearestAlong;
    }

    private void UpdatePositions()
    {
        Vector3[] points = new Vector3[mTransform.childCount];
        for (int i = 0; i < points.Length; i++)
            points[i] = mTransform.GetChild(i).position;

        SetPositions(points);
    }

    private void SetPositions(Vector3[] inPoints)
    {
        mPositions = new Position[inPoints.Length];
        for (int i = 0; i < inPoints.Length; i++)
        {
            mPositions[i] = new Position();
            mPositions[i].mPosition = inPoints[i];
            mPositions[i].mY = inPoints[i].y;
        }
    }

    public void ClearRotationInfos()
    {
        if (mRotationInfos != null)
            mRotationInfos.Clear();
        else
            mRotationInfos = new List<RotationInfo>();
    }

    // This is a work around since our rigidbody coupled warbler won't update until the update immediatly after our end updates.
    // This is the case because values are taken from the previous frame.
    public void ForceWorldUpdate()
    {
        UpdateWorldRotations();
        UpdateWorldPositions();
    }

	void OnDrawGizmos()
	{
        #if UNITY_EDITOR

        if (!Application.isPlaying && transform.childCount > 1)
        {
            mTransform = transform;

			UpdateRotations();
			UpdateDistances();
			UpdateWorldRotations();
			UpdateWorldPositions();

			mLastRotation = mTransform.rotation;

			if (mIsDrawNormals)
			{
				int rotationCount = mWorldRotations.Length;
				for (int i = 1; i < rotationCount; i++)
				{
					Gizmos.color = mTransform.GetChild(i).position != mTransform.GetChild(i - 1).position ? Color.red : Color.green;
					Gizmos.DrawRay(mTransform.GetChild(i).position, mWorldRotations[i] * Vector3.left * mNormalSize);
					Gizmos.color = Color.blue;
					Gizmos.DrawRay(mTransform.GetChild(i).position, mWorldRotations[i] * Vector3.right * mNormalSize);
				}
			}
        }

        #endif
	}

	public void SetRotationInfo(Quaternion inRotation, int inIndex)
	{
		if(mRotationInfos == null)
			mRotationInfos = new List<RotationInfo>();
		mRotationInfos.Add(new RotationInfo(inIndex, inRotation));
	}

	void Update()
	{
		if(mLastRotation != mTransform.rotation)
		{
            mLastRotation = mTransform.rotation;
            UpdateWorldRotations();
            UpdateWorldPositions();
            UpdateDistances();

		    if(HandleLineMoved != null)
                HandleLineMoved();
		}
	}

    private void UpdateDistances()
    {
        int pointCount = mTransform.childCount;
        mDistances = new float[pointCount];
        mDistance = 0.0f;

        for(int i = 0; i < pointCount - 1; i++)
        {
            float distance = Vector3.Distance(mTransform.GetChild(i).position, mTransform.GetChild(i + 1).position);
            mDistances[i] = distance;
            mDistance += distance;
        }
    }

	public void UpdateRotations()
	{
        int count = mTransform.childCount - 1;
        mRotations = new Quaternion[count + 2];

        for(int i = 1; i < count; i++)
        {
            Vector3 first = mTransform.GetChild(i - 1).position - mTransform.GetChild(i).position;
            Vector3 second = mTransform.GetChild(i).position - mTransform.GetChild(i + 1).position;

            mRotations[i] = Quaternion.LookRotation(second, Vector3.up) * 
                            Quaternion.Inverse(Quaternion.FromToRotation(first, second));
        }

        if(mRotationInfos == null)
        {
            mRotations[0] = mTransform.GetChild(1).rotation;
            mRotations[count] = mTransform.GetChild(count - 1).rotation;
            mRotations[count + 1] = mTransform.GetChild(count).localRotation;

            mLastRotation = mRotations[count + 1];
        }
        else
        {
            mRotations[0] = mTransform.GetChild(1).rotation;
            mRotations[count] = mTransform.GetChild(count - 1).rotation;

            int rotationCount = mRotationInfos.Count;
            for(int i = 0; i < rotationCount; i++)
            {
                mRotations[mRotationInfos[i].mIndex] = mRotationInfos[i].mRotation * mTransform.GetChild(mRotationInfos[i].mIndex).rotation;
            }
        }
	}

    private void UpdateWorldPositions()
    {
        int pointCount = mTransform.childCount;
        if(mLocalPositions == null || mLocalPositions.Length != pointCount)
        {
            mLocalPositions = new Vector3[pointCount];
            for(int i = 0; i < pointCount; i++)
                mLocalPositions[i] = mTransform.GetChild(i).localPosition;
        }

        for(int i = 0; i < pointCount; i++)
            mTransform.GetChild(i).localPosition = mWorldRotations[i] * mWorldRotations[0] * mLocalPositions[i];

        UpdatePositions();
    }

    private void UpdateWorldRotations()
    {
        int pointCount = mTransform.childCount;
        mWorldRotations = new Quaternion[pointCount];
        mWorldRotations[0] = mTransform.GetChild(0).localRotation;

        for(int i = 1; i < pointCount; i++)
            mWorldRotations[i] = mRotations[i] * mWorldRotations[i - 1];
    }

    [Serializable]
    public class Position
    {
        public Vector3 mPosition;
        public float mY;
    }

    [Serializable]
    class RotationInfo
    {
        public int mIndex;
        public Quaternion mRotation;

        public RotationInfo(int inIndex, Quaternion inOrientation)
        {
            mIndex = inIndex;
            mRotation = inOrientation;
        }
    }
}
