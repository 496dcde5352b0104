/*
 * Holds a sleep flag and target frame rate set in the inspector, plus a static OpenAppStore taking
 * an ID.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Apple/NoApple")]
public class NoApple : MonoBehaviour {
	public bool mIsSleep;
	public int mTargetFrameRate;

	#region Interface

	public static void OpenAppStore(int inID){
	}

	#endregion

	#region Initialize

	private void Start(){
	}

	#endregion
}
