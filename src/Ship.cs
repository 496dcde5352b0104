/*
 * Runs a ship section that spawns road blocks lane by lane, then places a boost pad. When the
 * Section raises its activate event, RoadBlockCoroutine starts: for lane 0 and then lane 1 it
 * resets and launches every second block, enables that lane's collider and boost child, and
 * instantiates a pad. mLane is shared state read by OnColActivated and OnBoostActivated, so they
 * act on whichever lane the coroutine is on when they are called back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ship : MonoBehaviour
{
	int mLane			= 0;
	BoxCollider[] mCol	= null;
	Transform[] mBoostTransforms 	= null;
	Transform mShipTransform 	= null;
	GameObject[] mRoadBlocks 	= null;
	GameObject mBoost	 				= null;
	
	private void Start()
	{
		mShipTransform 	= transform.GetChild(0);
		// Needs at least two BoxColliders on the ship child; indices 0 and 1 are the left and
		// right lanes, each with its boost marker as first child.
		mCol 						= mShipTransform.gameObject.GetComponents<BoxCollider>();	
		
		mBoostTransforms = new Transform[2];
		mBoostTransforms[0] = mCol[0].transform.GetChild(0);
		mBoostTransforms[1] = mCol[1].transform.GetChild(0);
		mBoostTransforms[0].gameObject.SetActive(false);
		mBoostTransforms[1].gameObject.SetActive(false);
		Debug.Log(mCol[0].name);
		Debug.Log(mCol[1].name);
		Debug.Log(mBoostTransforms[0].name);
		Debug.Log(mBoostTransforms[1].name);
			
		mRoadBlocks = new GameObject[Utility.gSectionShipReqBlocks];
		
		for(int i=0; i<mRoadBlocks.Length; i++)
		{
			// Blocks start at child index 1; with six blocks lane 0 owns 0, 2, 4 and lane 1 owns
			// 1, 3, 5, matching the i+=2 loops.
			mRoadBlocks[i] = mShipTransform.GetChild(i+1).gameObject;
		}
		
		SectionEvents.OnShipActivate.Instance.AddEvent(OnSectionActivated);
		GetComponent<Section>().HandleActivate += SectionEvents.OnShipActivate.Instance.Raise;
	}

	private void OnBoostActivated()
	{
		for(int i=mLane; i<mRoadBlocks.Length; i+=2)
		{
			GameObject.Instantiate(Instantiator.Instance.mWaterVFX, 
				mRoadBlocks[i].transform.position, 
				Quaternion.identity);
		}
		
		for(int i=0; i<Utility.gSectionShipMaxCars; i++)							// check first x cars...
		{
			// Spins out any car in the first gSectionShipMaxCars slots of the current lane's
			// location group.
			if(CarManager.Instance.mCarLocGroups[mLane][i] != null)					// if blue car present...
			{
				CarManager.Instance.mCarLocGroups[mLane][i].GetComponent<Car>().
				BarrelSpinout(null);				// make car spin
			}
		}
	}
	
	private void OnColActivated(bool inIsActive)
	{
		// The lane collider, boost and blocks follow the flag.
		mCol[mLane].enabled = inIsActive;
		mBoostTransforms[mLane].gameObject.SetActive(inIsActive);
		
		if(inIsActive == false)
		{
			for(int i=mLane; i<mRoadBlocks.Length; i+=2)
			{
				mRoadBlocks[i].SetActive(false);
			}
		}
	}
	
	private void OnSectionActivated(bool inIsActive)
	{
		if(inIsActive)
		{
			StartCoroutine(RoadBlockCoroutine());
		}
	}
	
	private IEnumerator RoadBlockCoroutine()
	{
		Section section = GetComponent<Section>();
		
		for(mLane=0; mLane<2; mLane+=1)										// left, then right...
		{
			for(int i=mLane; i<mRoadBlocks.Length; i+=2)					// move one block at a time...
			{
				Destructible destructible = mRoadBlocks[i].gameObject.GetComponentInChildren<Destructible>();						// get destructible script...
				
				destructible.Reset();										// for each road block of one lane...		
				destructible.gameObject.SetActive(true);
				StartCoroutine(destructible.ShipMove());
				
				yield return new WaitForSeconds(Utility.gSectionShipSpawnTime);
			}
						
			ColActivateEvent.Instance.Play(mCol[mLane], 0f, OnColActivated, true, false);
									
			mBoost = GameObject.Instantiate(Instantiator.Instance.mBoostPad, mCol[mLane].transform.position, Quaternion.identity) as GameObject;
			ActivateBoostVFXEvent.Instance.Play(mBoost, 0f, OnBoostActivated, true);
			
			// The coroutine stays on this lane until the boost pad object is destroyed, so the
			// second lane starts only after the first pad is gone.
			while (mBoost != null)													// wait for boost to hit (or abort when all shifted)
			{
				yield return 0;
			}
		}
	}
}
