/*
 * Shows Chartboost More Apps when its NoButton triggers. It goes through NoChartboost, after
 * marking more apps cached, when that instance exists, and directly otherwise. It subscribes in
 * Awake.
 */
using UnityEngine;
using Chartboost;

[AddComponentMenu("Prisavio/Chartboost/NoChartboostMoreGamesButton")]
[RequireComponent(typeof(NoButton))]
public class NoChartboostMoreGamesButton : MonoBehaviour {
	#region Initialize
	private void Awake(){

		NoButton lButton = GetComponent<NoButton>();

		if(lButton!=null){
			lButton.HandleButtonTriggered += OnButtonTriggered;
		}

	}
	
	#endregion 

	#region Events

	void OnButtonTriggered(){
		NoDebug.Log ("Show MoreGames");

		if(NoChartboost.sInstance != null){
			NoChartboost.sInstance.mIsMoreAppsCached=true;
			NoChartboost.sInstance.ShowMore();
		}else{
			Chartboost.MoreApps.showMoreApps();
		}
	}
	#endregion
}
