/*
 * Declares a MonoBehaviour with Inspector settings for clouds (spacing distance, count, initially
 * visible count, prefabs and camera) and a plain Cloud class that pairs a transform and game
 * object with a private offset.
 */
using UnityEngine;

public class Clouds : MonoBehaviour
{
	public float	mNewCloudDis = 30;
	public int		mCloudCount = 18;
	public int		mInitialVisableClouds;
	public GameObject[] mCloudPrefabs;
	public Camera	mCamera;
	
	private Cloud[]		mClouds;
	private float		mRadius;
	private float 		mDeactivationRadius;
	private float 		mDisTraveledFromLastCloud;		
	private Transform 	mTransform;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}

internal class Cloud
{
	public Transform	mTransform;
	public GameObject	mGameObject;
	private float 		mOffset;
	
	public Cloud(GameObject inPrefab, Transform	inParent, float inOffset)
	{
	}
	
	public void SetOn(float inRadius, bool inIsOnScreen)
	{
	}
}
