/*
 * Logs a fixed message when it starts; its per-frame Update has no body.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Gui/NoButtonDisplay")]
public class NoButtonDisplay : MonoBehaviour {

	#region Initialize

	private void Start(){
		Debug.Log ("TRYING TO CALL IT");
	}



	#endregion

	#region Events

	private void Update(){
		
	}	
	#endregion
}
