using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Prisavio/Line/NoMultiSpline")]
public class NoMultiSpline : MonoBehaviour
{
    [Serializable]
    class SplineInfo
    {
        public int mLineIndex;
        public Quaternion mRotation;
    }

    public float mRadius;
    public int mSteps;

    private GameObject mMajorNodePrefab;
    private GameObject mMinorNodePrefab;
    [SerializeField] private GameObject mEndNode;
    private int mCurrentIndex;
    [SerializeField] private List<NoSpline> mSplines;
    [SerializeField] private List<SplineInfo> mSplineInfos;
    [SerializeField] private NoLine mLine;
    private Quaternion mLastEndRotation = Quaternion.identity;

    public int index
    {
        set
        {
            mCurrentIndex = value;
            MenuNode menuNode = mEndNode.GetComponent<MenuNode>();
            menuNode.mEnableSetting = EnableSetting.MenuIndexes;
            menuNode.mMenuIndexes = new int[]{mCurrentIndex};

            mEndNode.layer = Layers.MENU_NODES;
            for(int i = 0; i < mEndNode.transform.childCount; i++)
                mEndNode.transform.GetChild(i).gameObject.layer = Layers.MENU_NODES;
        }
    }

    void Awake()
    {
        mMajorNodePrefab = Resources.Load("MenuNodeMajor") as GameObject;
        mMinorNodePrefab = Resources.Load("MenuNodeMinor") as GameObject;
    }

    public void CreateNode()
    {
        GameObject node = Instantiate(mMinorNodePrefab) as GameObject;
        node.transform.parent = transform;
        
        node.AddComponent<NoSpline>();
        mSplines.Add(node.GetComponent<NoSpline>());

        node.transform.localRotation = mLastEndRotation;
    }

    void OnDrawGizmos()
    {
        #if UNITY_EDITOR

        if (!Application.isPlaying)
        {
            if (mLine == null)
                mLine = GetComponent<NoLine>();

            UpdateLine();
        }

        #endif
    }

    public void DestroySpline(NoSpline inNoSpline)
    {
        mSplines.Remove(inNoSpline);
        DestroyImmediate(inNoSpline.gameObject);
        
        foreach(NoSpline noSpline in mSplines)
            noSpline.SendMessage("FindHandles");

        UpdateLine();
    }

    public void UpdateLine()
    {
        mSplineInfos = new List<SplineInfo>();
        mLine.ClearRotationInfos();
        mLine.SetRotationInfo(Quaternion.identity, 0);

        List<Transform> nodes = new List<Transform>();
        nodes.Add(mLine.transform.GetChild(0)); // Grab our head.
        int lastHandleIndex = 0;

        Vector3 lastPosition = mLine.transform.GetChild(0).localPosition;
        Quaternion rotOffset = Quaternion.Euler(0, 0, 0);

        foreach (NoSpline noSpline in mSplines)
        {
            rotOffset *= Quaternion.FromToRotation(mLine.transform.GetChild(lastHandleIndex).localPosition - lastPosition,
                                                       noSpline.transform.GetChild(0).localPosition - lastPosition);
            mLine.SetRotationInfo(rotOffset, nodes.Count);
            lastHandleIndex = nodes.Count;

            mLine.transform.GetChild(lastHandleIndex).rotation = rotOffset * mLine.transform.GetChild(lastHandleIndex).rotation;

            SplineInfo splineInfo = new SplineInfo();
            splineInfo.mLineIndex = nodes.Count;
            splineInfo.mRotation = rotOffset;

            mSplineInfos.Add(splineInfo);

            for(int n = 0; n < noSpline.transform.childCount - 1; n++)
            {
                nodes.Add(noSpline.transform.GetChild(n));
                noSpline.SendMessage("ClampSteps");
            }
        }

        Transform endNode = mLine.transform.GetChild(mLine.transform.childCount - 1);
        nodes.Add(endNode);
        mLine.SetRotationInfo(rotOffset, nodes.Count - 1);

        mEndNode = endNode.gameObject;

        for(int n = 1; n < nodes.Count - 1; n++)
        {
            nodes[n].parent = mLine.transform;
        }

        Vector3[] points = new Vector3[nodes.Count];
        for(int i = 0; i < nodes.Count; i++)
            points[i] = nodes[i].position;

        mLine.points = points;
    }
}
