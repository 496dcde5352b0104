// Stand-in for the iTween animation plug-in (plain stand-in, not its code): MoveTo along a path at a speed, Punch, RotateAdd, Stop, Hash.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad }

	enum Kind { MoveTo, Punch, RotateAdd }

	const float kPunchSwings = 3f;

	[SerializeField] Kind mKind;
	/// <summary>
	/// Tweens here default to linear, whereas iTween's own default ease type is easeOutExpo, and
	/// iTween offers many more ease types than these four.
	/// </summary>
	[SerializeField] EaseType mEaseType = EaseType.linear;
	[SerializeField] bool mIsLocal;
	[SerializeField] Vector3[] mPoints;	// MoveTo: the start position, then the path points
	[SerializeField] float mLength;		// MoveTo: length of the whole path
	[SerializeField] Vector3 mAmount;
	[SerializeField] Vector3 mStart;	// RotateAdd: the local euler angles at the start
	[SerializeField] Vector3 mApplied;	// Punch: the offset applied so far
	[SerializeField] float mTime;
	[SerializeField] float mElapsed;

	#region Static calls

	public static Hashtable Hash(params object[] inArgs)
	{
		Hashtable tTable = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < inArgs.Length; i += 2) tTable[inArgs[i]] = inArgs[i + 1];
		return tTable;
	}

	public static void MoveTo(GameObject inTarget, Hashtable inArgs)
	{
		iTween tTween = inTarget.AddComponent<iTween>();
		tTween.mKind = Kind.MoveTo;
		tTween.mIsLocal = inArgs.ContainsKey("isLocal") && (bool)inArgs["isLocal"];
		if (inArgs.ContainsKey("easetype")) tTween.mEaseType = (EaseType)inArgs["easetype"];
		Vector3[] tPath = (Vector3[])inArgs["path"];
		tTween.mPoints = new Vector3[tPath.Length + 1];
		tTween.mPoints[0] = tTween.mIsLocal ? inTarget.transform.localPosition : inTarget.transform.position;
		tPath.CopyTo(tTween.mPoints, 1);
		for (int i = 1; i < tTween.mPoints.Length; i++) tTween.mLength += Vector3.Distance(tTween.mPoints[i - 1], tTween.mPoints[i]);
		tTween.mTime = tTween.mLength / Convert.ToSingle(inArgs["speed"]);
	}

	public static void Punch(GameObject inTarget, Vector3 inAmount, float inTime)
	{
		iTween tTween = inTarget.AddComponent<iTween>();
		tTween.mKind = Kind.Punch;
		tTween.mAmount = inAmount;
		tTween.mTime = inTime;
	}

	public static void RotateAdd(GameObject inTarget, Vector3 inAmount, float inTime)
	{
		iTween tTween = inTarget.AddComponent<iTween>();
		tTween.mKind = Kind.RotateAdd;
		tTween.mAmount = inAmount;
		tTween.mStart = inTarget.transform.localEulerAngles;
		tTween.mTime = inTime;
	}

	public static void Stop()
	{
		foreach (iTween tTween in FindObjectsOfType(typeof(iTween))) tTween.Halt();
	}

	public static void Stop(GameObject inTarget)
	{
		foreach (iTween tTween in inTarget.GetComponents<iTween>()) tTween.Halt();
	}

	#endregion

	#region Frames

	void Update()
	{
		mElapsed += Time.deltaTime;
		float tPercent = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		switch (mKind)
		{
			case Kind.MoveTo:
				Vector3 tPoint = PointAlongPath(Ease(mEaseType, tPercent) * mLength);
				if (mIsLocal) transform.localPosition = tPoint;
				else transform.position = tPoint;
				break;
			case Kind.Punch:
				// A decaying shake: the offset is zero again when the time is up.
				Vector3 tOffset = mAmount * (Mathf.Sin(tPercent * Mathf.PI * 2f * kPunchSwings) * (1f - tPercent));
				transform.localPosition += tOffset - mApplied;
				mApplied = tOffset;
				break;
			case Kind.RotateAdd:
				transform.localEulerAngles = mStart + mAmount * Ease(mEaseType, tPercent);
				break;
		}
		if (tPercent >= 1f) Halt();
	}

	void Halt()
	{
		enabled = false;
		Destroy(this);
	}

	/// <summary>
	/// The stub moves in straight lines from point to point, whereas iTween itself follows a smooth
	/// curve through the path points.
	/// </summary>
	Vector3 PointAlongPath(float inDistance)
	{
		for (int i = 1; i < mPoints.Length; i++)
		{
			float tSegment = Vector3.Distance(mPoints[i - 1], mPoints[i]);
			if (tSegment > 0f && inDistance <= tSegment) return Vector3.Lerp(mPoints[i - 1], mPoints[i], inDistance / tSegment);
			inDistance -= tSegment;
		}
		return mPoints[mPoints.Length - 1];
	}

	static float Ease(EaseType inType, float inPercent)
	{
		switch (inType)
		{
			case EaseType.easeInQuad: return inPercent * inPercent;
			case EaseType.easeOutQuad: return inPercent * (2f - inPercent);
			case EaseType.easeInOutQuad: return inPercent < 0.5f ? 2f * inPercent * inPercent : 1f - 2f * (1f - inPercent) * (1f - inPercent);
			default: return inPercent;
		}
	}

	#endregion
}
