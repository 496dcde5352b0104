/*
 * Opens Chartboost More Apps directly whenever its NoButton triggers; the handler is attached in
 * Start.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Gui/NoMoreGames")]
[RequireComponent(typeof(NoButton))]
public class NoMoreGames : MonoBehaviour {
	#region Initialize 

	private void Start(){
		this.GetComponent<NoButton>().HandleButtonTriggered+= this.OnButtonUp;
	}
	#endregion

	#region Events
	private void OnButtonUp(){
		Chartboost.MoreApps.showMoreApps();
	}
	#endregion
}
