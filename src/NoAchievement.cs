/*
 * Keeps one Game Center achievement's local state in two bool stats, one for achieved and one for
 * reported, both keyed by mID. Awake subscribes to NoGameCenter's loaded event, and that event
 * reruns Start, so the stats are rebuilt and matched against GameCenter.mCachedAchievements.
 * Report marks the stat reported in its finish callback. SetCompleted(true) marks it achieved as
 * soon as the 100 percent report is sent. NoGameCenter.sInstance must exist before Awake runs.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Prisavio/GameCenter/NoAchievement")]
public partial class NoAchievement : MonoBehaviour {
	public bool mIsProgressive;
	public string mID;
	private bool mIsListening;
	NoStatBool mIsAchievedStat;
	NoStatBool mIsReportedStat;

	#region Static

	/// <summary>
	/// Reports progress for any ID without touching local stats, then invalidates GameCenter's
	/// achievement data.
	/// </summary>
	public static void ReportProgress(string inId, float inProgress){
		NoGameCenter.sInstance.ReportAchievement(inId,inProgress,delegate(string p) {
			Debug.Log("Reported " + p);
		});
		
		
		GameCenter.InvalidateAchievements();

	}
	
	#endregion

	#region Initialize

	void Awake(){
		NoGameCenter.sInstance.HandleAchievementsLoaded += OnAchievementsLoaded;
	}

	void OnAchievementsLoaded(){

		Start();

	}

	void Start(){
		mIsAchievedStat = new NoStatBool();
		// Keys embed the ID, e.g. an mID of "win" gives NoACHIEVEMENT:win:ACHIEVED.
		mIsAchievedStat.mKey = string.Format("NoACHIEVEMENT:{0}:ACHIEVED",mID);
		
		mIsReportedStat = new NoStatBool();
		mIsReportedStat.mKey = string.Format("NoACHIEVEMENT:{0}:REPORTED",mID);

		UpdateAchievements(GameCenter.mCachedAchievements);
	}

	void OnDestroy(){
		NoGameCenter.sInstance.HandleAchievementsLoaded -= OnAchievementsLoaded;
	}
	
	#endregion

	#region Events

	public void Report(double inProgress){

		NoGameCenter.sInstance.ReportAchievement(mID, inProgress, OnFinished);
		
	}

	void ReportAchieved(double inProgress){
		NoGameCenter.sInstance.ReportAchievement(mID, inProgress, delegate(string p) {
			Debug.Log("Reported " + p);
		});
		
		this.mIsAchievedStat.SetStat(true);				

		GameCenter.InvalidateAchievements();

	}

	void OnFinished (string inId){

		this.mIsReportedStat.SetStat(true);	
		Debug.Log("Achievement Synced");
		
	}

	/// <summary>
	/// An achievement Game Center holds has been reported; a completed one is also achieved.
	/// </summary>
	public void UpdateAchievements(List<GameCenterAchievement> inAchievements){
		foreach(GameCenterAchievement lAchievement in inAchievements){
			if(lAchievement.identifier!=this.mID) continue;

			this.mIsReportedStat.SetStat(true);
			if(lAchievement.completed) this.mIsAchievedStat.SetStat(true);
		}
	}

	public void SetCompleted(bool inIsCompleted){
		if(inIsCompleted) this.ReportAchieved(100.0);
		else this.mIsAchievedStat.SetStat(false);
	}
	#endregion
}
