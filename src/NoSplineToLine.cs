using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Prisavio/Line/NoSplineToLine")]
public class NoSplineToLine : MonoBehaviour
{
    public NoSpline[] mSplines;
    public NoLine mLine;

	void OnDrawGizmos()
	{
        #if UNITY_EDITOR

        if (!Application.isPlaying)
        {
            int splineCount = mSplines.Length;

            List<Vector3> points = new List<Vector3>();
            points.Add(mLine.transform.GetChild(0).position); // Grab our head.

            for(int i = 0; i < splineCount; i++)
            {
                Transform handles = mSplines[i].transform;
                Vector3 p0 = handles.GetChild(0).position;
                Vector3 p1 = handles.GetChild(1).position;
                Vector3 p2 = handles.GetChild(2).position;
                Vector3 p3 = handles.GetChild(3).position;

                float stepLength = 1f / mSplines[i].mSteps;

                for(float t = 0.0f; t < 1.0f; t += stepLength)
                {
                    float u = 1.0f - t;
                    points.Add(u * u * u * p0 +
                               3.0f * u * u * t * p1 +
                               3.0f * u * t * t * p2 +
                               t * t * t * p3);
                }
            }

            mLine.points = points.ToArray();

            mLine.UpdateRotations();
        }

        #endif
	}
}
