/*
 * Screen-space camera helper reached through sInstance. Awake takes the main camera, gives it a
 * parent object if it has none, sets a debug width and height from mDebugResolution, and
 * subscribes to NoMouse. Each pointer position is converted from screen to world space and
 * broadcast through the static HandleMouseWorldPos, which NoButton uses for hover tests.
 * SetWorldPos moves the camera by moving that parent.
 */
using UnityEngine;
[AddComponentMenu("Prisavio/Gui/NoScreenSpaceCamera")]
public partial class NoScreenSpaceCamera : MonoBehaviour {
	public enum DebugResolution{
		k480x320,
		k960x640,
		k1136x640,
		k1024x768,
		k2048x1586,

		k320x480,
		k640x960,
		k640x1136,
		k768x1024,
		k1586x2048,


	}

	public delegate void OnMouseWorldPos(Vector3[] inMousePositionsWorld);

	public static NoScreenSpaceCamera sInstance;
	public DebugResolution mDebugResolution;

	private Camera mCamera;
	private float mAspectRatio;
	private float mWidth;
	private float mHeight;

	private Transform mTransform;

	/// <summary>
	/// The screen width for a height of one, e.g. 1.5 at 960x640.
	/// </summary>
	public float aspectRatioWidth{
		// Reads the debug resolution, not the real screen; k1136x640 gives 1.775.
		get { return this.mWidth/this.mHeight; }
	}



	#region Delegates

	public static event OnMouseWorldPos HandleMouseWorldPos;

	#endregion

	#region Initialize

	private void Awake(){
		sInstance = this;
		mCamera = Camera.main;
		this.SetBounds();
		// NoMouse's delegate takes one Vector3, so this binds the single-position overload, which
		// wraps it in a one-element array.
		NoMouse.HandleMousePosition += this.OnMousePosition;
	}

	private void OnDestroy(){
		NoMouse.HandleMousePosition -= this.OnMousePosition;
	}

	private void OnDrawGizmos(){
	}


	private void OnMousePosition(Vector3 inMousePosition){
		this.OnMousePosition(new Vector3[]{ inMousePosition });
	}

	private void OnMousePosition(Vector3[] inMousePositions){
				
		for (int i=0;i<inMousePositions.Length;i++) {
			// Converts in place, so a caller-supplied array is overwritten; ScreenToWorldPoint
			// reads each input's z as the distance in front of the camera.
			inMousePositions[i] = this.mCamera.ScreenToWorldPoint(inMousePositions [i]);
		}

		if(HandleMouseWorldPos!=null)HandleMouseWorldPos (inMousePositions);
	}

	#endregion

	#region Helper
	private void SetBounds(){

		// SetWorldPos moves the parent, so one is created here when the camera has none.
		if(this.mCamera.transform.parent==null){
			NoDebug.Log ("It was null");
			CreateParent();
		}

		this.SetDimensions();

	}

	/// <summary>
	/// Parents the camera to a new object at its position.
	/// </summary>
	private void CreateParent(){
		// The parent is named after the camera plus "Parent" and sits at the camera's position, so
		// the camera does not move.
		GameObject lParent = new GameObject(this.mCamera.name + "Parent");
		lParent.transform.position = this.mCamera.transform.position;
		this.mCamera.transform.parent = lParent.transform;
	}

	private void SetDimensions(){
		switch(this.mDebugResolution){
		case DebugResolution.k480x320:
			this.mWidth=480;
			this.mHeight=320;
			break;
		case DebugResolution.k640x960:
			this.mWidth=640;
			this.mHeight=960;
			break;
		case DebugResolution.k640x1136:
			this.mWidth=640;
			this.mHeight=1136;
			break;
		case DebugResolution.k768x1024:
			this.mWidth=768;
			this.mHeight=1024;
			break;
		case DebugResolution.k1586x2048:
			this.mWidth=1586;
			this.mHeight=2048;
			break;
			
		case DebugResolution.k320x480:
			this.mWidth=320;
			this.mHeight=480;
			break;
		case DebugResolution.k960x640:
			this.mWidth=960;
			this.mHeight=640;
			break;
		case DebugResolution.k1136x640:
			this.mWidth=1136;
			this.mHeight=640;
			break;
		case DebugResolution.k1024x768:
			this.mWidth=1024;
			this.mHeight=768;
			break;
		case DebugResolution.k2048x1586:
			this.mWidth=2048;
			this.mHeight=1586;
			break;
		}
	}
	#endregion

	#region Interface
	/// <summary>
	/// Moves the camera's parent, and the camera with it, to the world position.
	/// </summary>
	public void SetWorldPos(Vector3 inPos){
		this.mCamera.transform.parent.position = inPos;
	}

	public void SetDebugAspectRatio(){
		
		// Call after changing mDebugResolution at runtime; Awake sets the dimensions only once.
		this.SetDimensions();
		
	}
	#endregion

}
