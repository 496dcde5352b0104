/*
 * Scene-wide event hub reached through sInstance, which the last Awake sets. Components subscribe
 * to its message, collision, trigger, gizmo and teardown events, and other code calls the matching
 * Fire method to broadcast. NoButton, for example, calls Trigger on any game message. HandleFini
 * is raised when this object is destroyed, and HandleDrawGizmos during its editor gizmo pass.
 */
using UnityEngine;




public class NoGameManager : MonoBehaviour {
	public delegate void OnMessage(params object[] inArgs);
	/// <summary>
	/// Game message handlers get the packed array, e.g. FireGameMessage("hit", 3) passes {"hit",
	/// 3}.
	/// </summary>
	public delegate void OnGameMessage(object[] inArgs);
	public delegate void OnCollision(GameObject inGO, Collision inCol);
	public delegate void OnGeneric();
	public delegate void OnTrigger(GameObject inGO, Collider inCol);

	public static NoGameManager sInstance;
	public Camera mGuiCamera;

	#region Delegates
	
	#region Messaging 
	public event OnGameMessage HandleGameMessage;
	#endregion
	
	#region Collision

	public event OnCollision HandleCollisionEnter;

	public event OnCollision HandleCollisionExit;

	public event OnCollision HandleCollisionStay;
	#endregion

	#region Gizmos
	public event OnGeneric HandleDrawGizmos;
	#endregion
		
	#region Event 

	public event OnGeneric HandleFini;

	#endregion

	#region Trigerring

	public event OnTrigger HandleTriggerEnter;

	public event OnTrigger HandleTriggerExit;

	public event OnTrigger HandleTriggerStay;
	#endregion
	#endregion


	#region Initialize

	void Awake(){
		NoGameManager.sInstance = this;
	}
	#endregion

	#region Events 
	public void FireGameMessage(params object[] inArgs){
	
		if(this.HandleGameMessage!=null){
			// Each Fire method does nothing without subscribers and otherwise calls handlers one
			// by one from a copy of the invocation list, so subscribing or unsubscribing inside a
			// handler takes effect from the next broadcast.
			foreach(OnGameMessage lCallback in this.HandleGameMessage.GetInvocationList()){
				lCallback(inArgs);
			}
		}
		

	}

	public void FireCollisionEnter(GameObject inGo, Collision inCol){
		
		
		if(this.HandleCollisionEnter!=null){
			
			
			foreach(OnCollision lCallback in this.HandleCollisionEnter.GetInvocationList()){
				lCallback(inGo,inCol);
			}
		}
		
		
	}

	public void FireCollisionExit(GameObject inGo, Collision inCol){
				
		if(this.HandleCollisionExit!=null){
			
			foreach(OnCollision lCallback in this.HandleCollisionExit.GetInvocationList()){
				lCallback(inGo,inCol);
			}
		}
		
		
	}

	public void FireCollisionStay(GameObject inGo, Collision inCol){
		
		if(this.HandleCollisionStay!=null){
			
			foreach(OnCollision lCallback in this.HandleCollisionStay.GetInvocationList()){
				lCallback(inGo,inCol);
			}
		}
		
		
	}

	public void FireTriggerEnter(GameObject inGo, Collider inCol){
				
		if(this.HandleTriggerEnter!=null){
			
			foreach(OnTrigger lCallback in this.HandleTriggerEnter.GetInvocationList()){
				lCallback(inGo,inCol);
			}
		}
		
		
	}

	public void FireTriggerExit(GameObject inGo, Collider inCol){
		
	
		if(this.HandleTriggerExit!=null){
			
			foreach(OnTrigger lCallback in this.HandleTriggerExit.GetInvocationList()){
				lCallback(inGo,inCol);
			}
		}
		
		
	}

	public void FireTriggerStay(GameObject inGo, Collider inCol){
			
		
		if(this.HandleTriggerStay!=null){
			
			foreach(OnTrigger lCallback in this.HandleTriggerStay.GetInvocationList()){
				lCallback(inGo,inCol);
			}
		}
		
		
	}
	#endregion

	#region Events 

	void OnDestroy(){
		// Listeners hear about the manager's destruction here, while sInstance still points at it.
		if(HandleFini!=null) HandleFini();
	}

	void OnDrawGizmos(){
		// Forwards Unity's editor gizmo pass so other objects can draw through the manager.
		if(this.HandleDrawGizmos!=null){
			
			foreach(OnGeneric lCallback in this.HandleDrawGizmos.GetInvocationList()){
				lCallback();
			}
		}

	}
		
	#endregion

}
