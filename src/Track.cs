using UnityEngine;

public class Track : MonoBehaviour 
{
	public delegate void OnTrackEvent();

	private static Track sInstance;

	public Section[] mSections;

	public event OnTrackEvent HandleTrackReady;

	//--------------------------------Delegate functions-------------------------------
	private void Awake() 
	{
		sInstance = this;
	}
	private void Start() 
	{
		// Every section has woken by now, so listeners can read their lines.
		if (HandleTrackReady != null)
			HandleTrackReady();
	}
	//-------------------------------------------------------------------------------

	//--------------------------------Main Functions---------------------------------
	public static Section GetSection(int inIndex)
	{
		return sInstance.mSections[inIndex];
	}
	//-------------------------------------------------------------------------------
}
