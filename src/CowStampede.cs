using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves a set of cows across the lane, each at a random speed toward its own goal distance.
/// </summary>
public class CowStampede : MonoBehaviour
{
	private class Cow
	{
		public bool				mIsAtEnd			= false;
		private float			mDistance			= 0f;
		private float			mGoalDistance	= 0f;
		private float			mSpeed				= 0f;
		private Transform	mTransform		= null;

		public Cow(GameObject inGameObject)
		{
			mTransform	 = inGameObject.transform;
		}

		public void Reset()
		{
			mTransform.localPosition = Utility.GetStampedeUnstampedPosition();
			mTransform.localRotation = Quaternion.identity;
			mDistance			= 0.0f;
			mGoalDistance	= 0.0f;
			mIsAtEnd			= false;
		}

		public void Stampede(float inGoalDistance, float inSpeed)
		{
			mGoalDistance	 = inGoalDistance;
			mSpeed				 = inSpeed;
		}

		/// <summary>
		/// Each frame covers half of speed times frame time; once the goal is reached the cow stops
		/// moving.
		/// </summary>
		public void StampedeUpdate()
		{
			if(!mIsAtEnd)
			{
				float distance = (mSpeed * Time.deltaTime/2);

				mDistance	+= distance;
				mTransform.localPosition = Utility.GetStampedeMoveCenterPosition(mDistance);

				if(mDistance >= mGoalDistance)
				{
					mIsAtEnd = true;
				}
			}
		}
	}

	private Cow[] mCows = null;
	private float mMaxDistance = 0f;
	private float mOffset = 0f;

	private void Awake()
	{
		// Cows are child objects 1 onward, since index 0 is skipped, so the section needs at least
		// count+1 children.
		mCows = new Cow[Utility.gSectionStampedeBaseCowCount];

		for(int i=0; i<Utility.gSectionStampedeBaseCowCount; i++)
		{
			mCows[i] = new Cow(transform.GetChild(i+1).gameObject);
		}

		SectionEvents.CowStampedeTrigger.Instance.AddEvent(OnTrigEnter);
	}

	private void OnTrigEnter(GameObject inGameObject, Collider inCollider)
	{
		Car car = inGameObject.GetComponent<Car>();
		car.SectionActivate(Car.SectionType.kStampede, true);
	}

	private void OnEnable()
	{
		// Uses the previous run's offset: a negative offset stays left, zero picks a side at
		// random, a positive one goes right.
		bool isLeft = (((mOffset == 0f) && (Random.Range(0, 2) == 0)) || (mOffset < 0f));

		mMaxDistance = Utility.gSectionIntervalTime + Random.Range(-Utility.gSectionIntervalRand, Utility.gSectionIntervalRand);		// longest time from one side to the other. Thus, sets how long they move over the distance

			// set speed
		mOffset = Random.Range(0.0f, Utility.gStampede_EndCoordY/3);		// change speed

		if(isLeft)
			mOffset = -mOffset;	 									// animation speed

		for(int i=0; i<Utility.gSectionStampedeBaseCowCount; i++)
		{
			// Speed equals half the lane width plus jitter, divided by the run time, in distance
			// per second.
			float speed = (Utility.gSectionLaneWidth/2 + Random.Range(-mOffset, mOffset))/mMaxDistance;										// randomize how fast cow traverses (in meters/seconds). Distance/time = speed.
			mCows[i].Reset();
			// Goal distances step by the initial offset around the middle cow, so the cows end
			// spread across the lane.
			mCows[i].Stampede((Utility.gSectionLaneWidth - (i - (Utility.gSectionStampedeBaseCowCount/2))*Utility.gSectionStampedeInitialOffset)/2, speed);	// use end losition/speed of every cow.  
		}
		
		StartCoroutine(CowStampedeCoroutine());
	}

	private IEnumerator CowStampedeCoroutine()
	{
		int numFinishedCows = 0;
		
		// Runs until every cow has reached its goal, then the counter is set to -1 to end the loop.
		while(numFinishedCows >=0)
		{
			for(int i=0; i<Utility.gSectionStampedeBaseCowCount; i++)				// get each cow to move
			{
				mCows[i].StampedeUpdate();
			}

			for(int i=0; i<Utility.gSectionStampedeBaseCowCount; i++)				// get each cow to move
			{
				Quaternion currRot = transform.GetChild(i+1).localRotation;
				Utility.SetZComponent(ref currRot, mOffset * 15);
				transform.GetChild(i+1).localRotation = currRot;
			}

			numFinishedCows = 0;
			for(int i=0; i<Utility.gSectionStampedeBaseCowCount; i++)				// count the cows at their goal
			{
				if(mCows[i].mIsAtEnd)
					numFinishedCows = numFinishedCows + 1;
			}

			if(numFinishedCows >= Utility.gSectionStampedeBaseCowCount)
			{
				numFinishedCows = -1;
			}

			yield return null;
		}
	}
}
