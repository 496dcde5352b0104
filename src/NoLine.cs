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
	[HideInInspector][SerializeField] private float mDistance;
	[HideInInspector][SerializeField] private float[] mDistances;
	private List<RotationInfo> mRotationInfos;
	[SerializeField][HideInInspector] private Quaternion mLastRotation;
	[HideInInspector][SerializeField] private Quaternion[] mRotations;
	[HideInInspector][SerializeField] private Quaternion[] mWorldRotations;
    [HideInInspector][SerializeField] private Transform mTransform;

	void Awake()
	{
		mTransform = transform;
	}

    public Vector3[] points
    {
        set
        {
            for (int i = 0; i < value.Length; i++)
                value[i] = mTransform.TransformPoint(value[i]);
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

        if (!Application.isPlaying)
        {
            mTransform = transform;

			UpdateRotations();
			UpdateDistances();
			UpdateWorldRotations();
			UpdateWorldPositions();

			mLastRotation = mTransform.localRotation;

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
		if(mLastRotation != mTransform.localRotation && HandleLineMoved != null)
			HandleLineMoved();
		if(mLastRotation != mTransform.rotation)
		{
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
        for(int i = 0; i < pointCount; i++)
            mTransform.GetChild(i).localPosition = mWorldRotations[i] * mWorldRotations[0] * mTransform.GetChild(i).localPosition;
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
