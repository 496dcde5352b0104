/*
 * Singleton wrapper around the GameCenter plugin. Authenticate hooks the plugin's authentication
 * and achievements-loaded events and then authenticates; with the debug flag set it deletes
 * achievements and scores instead. Loaded achievements are cached in
 * GameCenter.mCachedAchievements before HandleAchievementsLoaded is raised, and NoAchievement
 * relies on that cache. Achievement reports also unlock the same ID through
 * AndroidNativeFunctions, and score reports pass straight to the plugin.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Prisavio/GameCenter/NoGameCenter")]
public class NoGameCenter : MonoBehaviour {

	public static NoGameCenter sInstance;
	public bool mDebugDeleteAchievements;
	private bool mIsAchievementsLoaded;

	#region Delegates 

	public delegate void OnAction();

	public event OnAction HandleAchievementsLoaded;

	#endregion

	#region Initialize

	private void Awake(){
		sInstance = this;
	}

	public void Authenticate(){
		// Unsubscribes first, so repeated calls keep one of each handler.
		GameCenter.HandleAchievementsLoaded -= OnAchievementsLoaded;
		GameCenter.HandleAchievementsLoaded += OnAchievementsLoaded;
		GameCenter.HandlePlayerAuthenticated -= OnPlayerAuthenticated;
		GameCenter.HandlePlayerAuthenticated += OnPlayerAuthenticated;

		if (mDebugDeleteAchievements) {
			GameCenter.DeleteAchievements();
			GameCenter.DeleteScores();
		}else{
			GameCenter.AuthenticateLocalPlayer();
		}
	}

	private void OnAchievementsLoaded(List<GameCenterAchievement> obj){
		this.mIsAchievementsLoaded = true;
		
		// The cache is set before listeners run, since NoAchievement's Start reads it.
		GameCenter.mCachedAchievements = obj;
		
		if( this.HandleAchievementsLoaded !=null) this.HandleAchievementsLoaded();
		
	}

	void OnPlayerAuthenticated(){
		// Authenticate keeps one subscription of each handler, so running it here adds none.
		this.Authenticate();
	}

	private void OnEnable(){
	
	}



	
	#endregion

	#region Events
	public void OpenLeaderboard(string inLeaderboardName, GameCenterLeaderboardTimeScope inTimeScope){
		GameCenter.OpenLeaderboardWithTimeScope(inTimeScope,
			inLeaderboardName
		);
		
	}

	public void ReportAchievement(string inId, double inProgress, System.Action<string> inFinishCallback){
		
		GameCenter.ReportAchievement(inId, inProgress, inFinishCallback);
		
		AndroidNativeFunctions.UnlockAchievement(inId);

	}

	public void ReportScore(int inScore, string inLeaderboard){
		
		GameCenter.ReportScore(inScore,inLeaderboard);
	}

	public void ReportScore(float inScore, string inLeaderboard){
		
		// The float is cast to int, dropping the fraction, e.g. 12.9 reports 12.
		GameCenter.ReportScore((int) inScore,inLeaderboard);
	}




	#endregion
}
