/*
 * When its NoButton triggers, opens the leaderboard named in the inspector with the chosen time
 * scope through NoGameCenter.sInstance if GameCenter is available, and otherwise only logs; it
 * subscribes in Start.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/GameCenter/NoGameCenterLeaderboardButton")]
[RequireComponent(typeof(NoButton))]
public class NoGameCenterLeaderboardButton : MonoBehaviour {
	public string mLeaderboardName;
	public GameCenterLeaderboardTimeScope mTimeScope;

	#region Initialize

	private void Start(){
		NoButton lButton = GetComponent<NoButton>();
		lButton.HandleButtonTriggered += OnButton;
	}	
	#endregion
	
	#region Events
	private void OnButton(){
		if( GameCenter.IsAvailable() ){
			NoDebug.Log("Open leaderboard");
			
			NoGameCenter.sInstance.OpenLeaderboard(this.mLeaderboardName,this.mTimeScope);

		}else{
			NoDebug.Log("Open NOT leaderboard");
		}

	}
	#endregion
}
