/*
 * Pushes local stats to Game Center leaderboards one entry at a time. Start subscribes to the
 * plugin's score events and runs ForceSync half a second later. SyncLeaderboard requests one score
 * for the entry at mIndex, and either callback moves mIndex on and requests the next until the
 * list ends. Leaderboard values are kept digit-reversed, so the code reverses them on read and on
 * write.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One leaderboard and the local stat sent to it; the int stat is used when set, otherwise the
/// float stat, which must then be set.
/// </summary>
[System.Serializable]
public class LeaderboardSyncInfo{
	public NoStatInt mIntStat;
	public NoStatFloat mFloatStat;
	public string  mLeaderboardId;

}

[AddComponentMenu("Prisavio/GameCenter/NoGameCenterLeaderboardSync")]
public class NoGameCenterLeaderboardSync : MonoBehaviour {
	public enum SyncConditions{
		kAlways,
		kMissMatch
	}
	
	public bool mIsDebugLog;

	public SyncConditions mSyncCondition;
	public LeaderboardSyncInfo[] mLeaderboardInfos;

	/// <summary>
	/// Cursor shared by the request and both callbacks; ForceSync puts it back to 0 to restart the
	/// pass.
	/// </summary>
	private int mIndex;

	#region Initialize

	private void Start(){
		GameCenter.HandleLoadScoresForIdLoaded += OnScoresForIdLoaded;
		GameCenter.HandleLoadScoresForIdFailed += OnScoresForIdFailed;

		Invoke("ForceSync",0.5f);
	}

	void ForceSync(){
		mIndex=0;
		this.SyncLeaderboard();
	}

	void OnScoresForIdFailed (string obj){
		// A failed load skips this entry without reporting.
		this.mIndex+=1;
		this.SyncLeaderboard();
		
	}

	void OnScoresForIdLoaded(List<GameCenterScore> obj){
		
		// Only the first returned score is read, its digits reversed back and scaled down by 100, e.g.
		// "4321" becomes 12.34; a leaderboard with no score yet reads as 0.
		double lValue = obj.Count>0 ? NoString.Reverse((int)Util.ParseDouble(obj[0].value))*0.01 : 0;
		
		if(mIsDebugLog) {
			
			Debug.Log ("Os value "+lValue);
			
		}
		
		if(this.mSyncCondition==SyncConditions.kMissMatch){
			if(this.mLeaderboardInfos[mIndex].mIntStat!=null){
				// In kMissMatch a score is sent only when the leaderboard value is at most the
				// local stat, so an equal value is sent again.
				if(lValue<=this.mLeaderboardInfos[mIndex].mIntStat.Get()){
					
					int lPalindrome = NoString.Reverse(NoMath.FloatToInt(this.mLeaderboardInfos[mIndex].mIntStat.Get()*100));
					
					Debug.Log("Palindrome "+lPalindrome);
					
					// The padded string only goes to the log; the int is what gets reported.
					string lString = string.Format("{0:D24}",lPalindrome);
					
					Debug.Log("lString = "+lString);
					
					NoGameCenter.sInstance.ReportScore(lPalindrome,this.mLeaderboardInfos[this.mIndex].mLeaderboardId);
				}
			}else{
				//kFloatValue
				if(lValue<=this.mLeaderboardInfos[mIndex].mFloatStat.Get()){
					int lPalindrome = NoString.Reverse(NoMath.FloatToInt(this.mLeaderboardInfos[mIndex].mFloatStat.Get()*100));
					
					NoDebug.Log("Palindrome "+lPalindrome);
					
					string lString = string.Format("{0:D24}",lPalindrome);
					
					NoDebug.Log("lString = "+lString);
					
					NoGameCenter.sInstance.ReportScore(lPalindrome,this.mLeaderboardInfos[this.mIndex].mLeaderboardId);
				}
			}
		}else{		
			
			// In kAlways the int stat is sent unscaled, e.g. 123 reversed becomes 321, while the
			// float stat is first scaled by 100.
			if(mLeaderboardInfos[mIndex].mIntStat!=null){
				
				int lPalindrome = NoString.Reverse(NoMath.FloatToInt(mLeaderboardInfos[mIndex].mIntStat.Get()));
				
				NoGameCenter.sInstance.ReportScore(lPalindrome,this.mLeaderboardInfos[this.mIndex].mLeaderboardId);
				
			}else{
				int lPalindrome = NoString.Reverse(NoMath.FloatToInt(mLeaderboardInfos[mIndex].mFloatStat.Get()*100));
				
				string lString = string.Format("{0:D24}",lPalindrome);
				
				NoDebug.Log("lString = "+lString);
				
				NoGameCenter.sInstance.ReportScore(lPalindrome,this.mLeaderboardInfos[this.mIndex].mLeaderboardId);
				
				
			}
		}

		this.mIndex+=1;
		this.SyncLeaderboard();
		
	}
	
	private void SyncLeaderboard(){
		// Stops once mIndex passes the last entry; an empty array sends no request.
		if(this.mIndex>this.mLeaderboardInfos.Length-1){
			return;
		}
		
		string lLeaderboard =this.mLeaderboardInfos[this.mIndex].mLeaderboardId;
		
		if(this.mIsDebugLog){
			Debug.Log("Starting Metrics for "+lLeaderboard);
		}
		
		GameCenter.LoadScoresForIdWithSize(lLeaderboard,1);
	}

	void OnDestroy(){
		GameCenter.HandleLoadScoresForIdLoaded -= OnScoresForIdLoaded;
		GameCenter.HandleLoadScoresForIdFailed -= OnScoresForIdFailed;		
	}	


	#endregion
}
