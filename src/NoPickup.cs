/*
 * Pickup whose sphere collider radius comes from a NoPickupInfo. Activate applies the given info
 * and shows the object; Deactivate applies NoPickupManager's default info and hides it. Entering
 * its trigger raises the static HandlePickup with the pickup and the other object.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Gameplay/NoPickup")]
public class NoPickup : MonoBehaviour {
	public delegate void OnPickup(NoPickup inPickup, GameObject inGameObject);
	
	private NoPickupInfo mInfo;
	private SphereCollider mSphereCol;
	private Transform mTransform;
	
	#region Delegates
	/// <summary>
	/// Static, so one subscription hears every pickup; subscribers must remove themselves.
	/// </summary>
	public static event OnPickup HandlePickup;

	#endregion

	#region Interface
	public NoPickupInfo info{
		// Only stores the info; the radius changes when Activate or Deactivate applies it.
		set { this.mInfo = value; }
	}
	
	public Vector3 pos{
		set { this.mTransform.position = value; }
	}


	#endregion
	
	#region Initialize
	void Awake(){

		this.mSphereCol = GetComponent<SphereCollider>();
		this.mTransform = transform;

	}
	
	public void Activate(NoPickupInfo inInfo){
		this.mInfo = inInfo;
		
		if(this!=null) this.mInfo.Apply(this);
		
		this.gameObject.SetActive (true);
	}

	public void Deactivate(){
		this.mInfo = NoPickupManager.sInstance.mDefaultInfo;
		if(this!=null) this.mInfo.Apply(this);
		
		this.gameObject.SetActive (false);
	}
	
	#endregion
	
	#region Events
	void OnTriggerEnter(Collider inCol){

		if(NoPickup.HandlePickup!=null){
			foreach(OnPickup lCallback in NoPickup.HandlePickup.GetInvocationList()){
				lCallback(this,inCol.gameObject);
			}
		}
		
	}
	#endregion 
	
}
