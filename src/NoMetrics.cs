/*
 * Singleton set in Awake that holds an API key; its static event, timing and account methods have
 * empty bodies, so calling them records nothing.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Prisavio/Metrics/NoMetrics")]
public class NoMetrics : MonoBehaviour {
	public static NoMetrics sInstance;
	public string mAPIKey;
	
	private static bool sIsAppValid=false;
	#region Initialize 

	void Awake(){
		// sInstance is the last NoMetrics to wake.
		sInstance = this;
	}

	void Start (){
	}
		
	#endregion

	#region Events

	public static void EndTimedEvent(string eventName){

	}
	
	public static void EndTimedEvent(string eventName, Dictionary<string, string> parameters){
		

	}
	
	public static void
	LogEvent(string eventName, bool isTimed){

	}
	
	public static void
	LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed){

	}
	public static void
	SetAge(int age){

	}
	#endregion
	#region Account information
	
	public static void
	SetGender(string gender){

	}
	
	public static void
	SetUserid(string userId){

	}
	#endregion
}
