/*
 * Places an object using screen fractions and can move the screen-space camera rig. Start finds a
 * NoScreenSpaceCamera on the main camera when none is assigned, caches the transform and calls
 * UpdatePos, which needs that cached transform.
 */
using UnityEngine;
[AddComponentMenu("Prisavio/Gui/NoScreenSpace")]
public class NoScreenSpace : MonoBehaviour {
	public NoScreenSpaceCamera mCamera;


	private Transform mTransform;
	private float mPercentX;

	/// <summary>
	/// The x position as a fraction of the screen width from its left edge, e.g. 0.5 at the centre.
	/// </summary>
	public float percentX{
		get { return this.mPercentX; }
		set {
			this.mPercentX = value;
			Camera lCamera = Camera.main;
			Vector3 lPos = this.transform.position;
			// Converts through the main camera's pixel width, e.g. 0.25 on a 1024-pixel-wide view
			// maps to pixel 256; y and z stay.
			lPos.x = lCamera.ScreenToWorldPoint(new Vector3(value*lCamera.pixelWidth,0,0)).x;
			this.transform.position = lPos;
		}
	}

	#region Initialize
	private void Awake(){
	}
	
	private void Start(){

		if(mCamera==null) mCamera = Camera.main.GetComponent<NoScreenSpaceCamera>();
		this.mTransform = this.gameObject.transform;
		this.UpdatePos();
	}
	#endregion 
	#region Interface

	public void SetPos(Vector3 inPos){
		// Moves the camera's parent, not this object.
		this.mCamera.SetWorldPos(inPos);
	}

	public void UpdatePos(){

		if(this.mCamera==null)return;

		this.mTransform.localPosition= this.mTransform.position;
	}
	
	public void UpdatePosEditor(){

	}
	#endregion
}
