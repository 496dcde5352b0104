/*
 * Eases Time.timeScale from a start to an end value over a duration in the Timer coroutine. The
 * StartScaling overloads store the values and start Timer; Stop clears mIsRunning, which also ends
 * the loop, and halts the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Prisavio/Gameplay/NoTimeScaler")]
public partial class NoTimeScaler : MonoBehaviour {
	public bool mIsRunning;

	public float mStart;
	public float mEnd;
	public float mDuration;
	public float mTime;
	public float mScale;
	
	#region Interface
	
	public float startScale{
		set { this.mStart = value; }
	}
	
	public float endScale{
		set { this.mEnd = value; }
	}
	
	public float duration{
		set { this.mDuration = value; }
	}
	#endregion

	#region Delegates
	#endregion

	#region Initialize

	void Awake(){

	}

	#endregion
	#region Events


	#endregion

	#region Interface

	public void StartScaling(float inStartTimeScale, float inEndTimeScale, float inDuration){
		this.mDuration = inDuration;

		this.StartScaling(inStartTimeScale,inEndTimeScale);


	}

	public void StartScaling(){
		this.StartScaling(this.mStart,this.mEnd);

	}

	public void StartScaling(float inStartTimeScale, float inEndTimeScale){
		this.mStart = inStartTimeScale;
		this.mEnd = inEndTimeScale;
		this.mIsRunning = true;

		this.StartCoroutine("Timer");
	}

	public void SetScale(float inScale){
		// Applies at once, but a running Timer overwrites it on the next frame.
		this.mScale = inScale;

		Time.timeScale = this.mScale;
	}

	public void Stop(){
		if(!this.mIsRunning)return;

		this.mIsRunning=false;

		// iTween.Stop with no arguments stops every running iTween tween, not only ones this
		// component started.
		iTween.Stop();

		this.StopCoroutine("Timer");


	}

	#region Routines

	IEnumerator Timer(){

		this.mTime=this.mDuration;

		Time.timeScale = mStart;

		// A zero duration skips the loop and goes straight to the end value.
		while(this.mTime>0 && this.mIsRunning){
			// Progress runs from 0 to 1, e.g. duration 2 with 0.5 s left gives 0.75.
			float lScale = NoMath.Tween( this.mStart, this.mEnd, 1.0f-(this.mTime/this.mDuration));

			Time.timeScale = lScale;

			// Time.deltaTime is scaled by timeScale, so a slow-down makes the run last longer in
			// real time.
			this.mTime-=Time.deltaTime;

			yield return null;
		}
		
		Time.timeScale = this.mEnd;
		
		this.Stop();

		yield break;


	}
	#endregion

	#endregion
}
