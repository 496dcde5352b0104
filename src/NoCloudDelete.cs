/*
 * Deletes the cloud stats under mKeys through NoCloudInterface whenever its NoButton triggers; the
 * handler is attached in Start.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Cloud/NoCloudDelete")]
[RequireComponent(typeof(NoButton))]
public class NoCloudDelete : MonoBehaviour {
	public string[] mKeys;

	#region Initialize

	private void Start(){
		NoButton lButton = GetComponent<NoButton>();

		lButton.HandleButtonTriggered += OnButton;

	}

	
	#endregion

	#region Events

	private void OnButton(){
		NoCloudInterface.DeleteStats(this.mKeys);
	}

	
	#endregion
}
