/*
 * When its NoButton triggers, opens the Game Center achievements view if GameCenter reports itself
 * available, and otherwise only logs; it subscribes in Start.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/GameCenter/NoGameCenterAchievementButton")]
[RequireComponent(typeof(NoButton))]
public class NoGameCenterAchievementButton : MonoBehaviour {


	#region Initialize

	private void Start(){
		NoButton lButton = GetComponent<NoButton>();
		lButton.HandleButtonTriggered += OnButton;
	}	
	#endregion
	
	#region Events
	private void OnButton(){
		if( GameCenter.IsAvailable() ){
			NoDebug.Log("Open achievements");
			
			GameCenter.OpenAchievements();
		}else{
			NoDebug.Log("Open NOT achievements");
		}
	}
	#endregion
}
