/*
 * Stores the radius given at construction and sets it on a pickup's SphereCollider in Apply.
 */
using UnityEngine;

public class NoPickupInfo{
	
	private float mRadius;
	
	#region Initialize
	public NoPickupInfo(Color inColor, float inRadius){
		
		this.mRadius = inRadius;

	}
	
	#endregion

	#region Interface
	public void Apply(NoPickup inPickup){
		inPickup.GetComponent<SphereCollider>().radius = this.mRadius;
	}
	#endregion

}
