using UnityEngine;
using System.Collections;

/// <summary>
/// A road block the ship raises: Reset sinks it mDepth below where it was placed, ShipMove raises
/// it back over mMoveTime.
/// </summary>
public class Destructible : MonoBehaviour
{
	public float mDepth		= 1.0f;
	public float mMoveTime	= 0.5f;

	private bool		mIsPlaced		= false;
	private Vector3		mPlacedPosition;

	/// <summary>
	/// The placed position is taken on the first reset, since a block may still be inactive and not
	/// awake when the ship first resets it.
	/// </summary>
	public void Reset()
	{
		if(!mIsPlaced)
		{
			mPlacedPosition	= transform.localPosition;
			mIsPlaced		= true;
		}

		transform.localPosition	= mPlacedPosition - Vector3.up * mDepth;
	}

	public IEnumerator ShipMove()
	{
		Vector3 aStart = transform.localPosition;

		for(float aTime = 0f; aTime < mMoveTime; aTime += Time.deltaTime)
		{
			transform.localPosition = Vector3.Lerp(aStart, mPlacedPosition, aTime/mMoveTime);
			yield return null;
		}

		transform.localPosition = mPlacedPosition;
	}
}
