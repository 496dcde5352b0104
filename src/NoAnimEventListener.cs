/*
 * Receives animation events by method name and passes each on to the matching C# event: no
 * argument, int, float, string or Unity Object. Every relay method checks for subscribers first,
 * so an animation event with no listener does nothing. Otherwise it calls the handlers one at a
 * time from the invocation list.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Event/NoAnimEventListener")]
public class NoAnimEventListener : MonoBehaviour {
	public enum OverrideType{
		kNone,
		kInt,
		kFloat,
		kString,
		kObject,
	}

	public delegate void OnAnimEvent();
	public delegate void OnAnimEventInt(int inInt);
	public delegate void OnAnimEventFloat(float inFloat);
	public delegate void OnAnimEventString(string inString);
	public delegate void OnAnimEventObject(Object inObject);



	public OverrideType mType;

	public int[] mInt;
	public float[] mFloat;
	public string[] mString;
	public Object[] mObject;

	public event OnAnimEvent HandleAnimEvent;

	public event OnAnimEventInt HandleAnimEventInt;

	public event OnAnimEventFloat HandleAnimEventFloat;

	public event OnAnimEventString HandleAnimEventString;

	public event OnAnimEventObject HandleAnimEventObject;

	#region Events

	void OnAnimationEvent(){
		if(this.HandleAnimEvent!=null){

			// GetInvocationList returns a copy, so handlers added or removed during this call do
			// not change which ones run this time; the other relays below work the same way.
			foreach(var lTmp in this.HandleAnimEvent.GetInvocationList ())
			{
				((OnAnimEvent) lTmp)();
			}


		}

	}

	void OnAnimationEventInt(int inInt){

		if(this.HandleAnimEventInt!=null){

			foreach(var lTmp in this.HandleAnimEventInt.GetInvocationList ())
			{
				((OnAnimEventInt) lTmp)(inInt);
			}


		}

		

	}

	void OnAnimationEventFloat(float inFloat){

		if(this.HandleAnimEventFloat!=null){

			foreach(var lTmp in this.HandleAnimEventFloat.GetInvocationList ())
			{
				((OnAnimEventFloat) lTmp)(inFloat);
			}


		}

	}

	void OnAnimationEventString(string inString){


		if(this.HandleAnimEventString!=null){

			foreach(var lTmp in this.HandleAnimEventString.GetInvocationList ())
			{
				((OnAnimEventString) lTmp)(inString);
			}


		}
	}


	void OnAnimationEventObject(Object inObject){

		if(this.HandleAnimEventObject!=null){

			foreach(var lTmp in this.HandleAnimEventObject.GetInvocationList ())
			{
				((OnAnimEventObject) lTmp)(inObject);
			}


		}
	}

	#endregion
}
