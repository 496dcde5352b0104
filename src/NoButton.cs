/*
 * Turns a 2D box collider area into a clickable, optionally toggling button with renderers for on,
 * off, over and disabled looks. Pointer input arrives three ways: world positions from
 * NoScreenSpaceCamera feed OnMouseWorldPosition, which raises all three trigger events when the
 * pointer first enters; raw positions from NoMouse feed TouchTrigger for click-on-down buttons;
 * and any NoGameManager game message calls Trigger. mIsInputOver is the hover state these paths
 * share, and Trigger is gated on it for click-on-down buttons. Awake fixes the centre and half
 * extents that the hit tests use.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Gui/NoButton")]
public partial class NoButton : MonoBehaviour {
	public enum DisplayMode{
		kDisabled,
		kOn,
		kOff
	}

	public delegate void OnButtonUp();
	public delegate void OnButton(NoButton inButton);
	public delegate void OnButtonModeChanged(DisplayMode inMode);
	public delegate void OnVector(Vector3 inVector);

	public bool mIsGenuineCheck;
	public bool mIsToggle;
	public bool mIsToggleOnStart;
	public bool mIsClickOnDown;
	public DisplayMode mMode;

	public float mDelay;

	public bool mIsSizeScreenPercent;

	public bool mIsMouseTrackDisabled;

	public NoToggleRenderer mOnDisplay;
	public NoToggleRenderer mOffDisplay;
	public NoToggleRenderer mOverDisplay;
	public NoToggleRenderer mDownDisplay;
	public NoToggleRenderer mDisabledDisplay;

	public string mMetricLog;

	private bool mIsToggleOn;
	private bool mIsInputOver;
	private bool mLastIsInputOver;
	private bool mIsButtonTriggered;

	/// <summary>
	/// Half the collider's world bounds size, set in Awake; both stay zero without a collider, so
	/// the strict box test never matches.
	/// </summary>
	private float mHalfX;
	private float mHalfY;

	private GameObject mGameObject;
	private NoToggleRenderer mOnToggleDisplay;
	private NoToggleRenderer mOffToggleDisplay;
	private Transform mTransform;

	#region Interface

	/// <summary>
	/// Also overwrites the start value, so the state survives the reset that OnEnable does.
	/// </summary>
	public bool isToggleOn{
		set { 
			this.mIsToggleOnStart=value;
			this.mIsToggleOn=this.mIsToggleOnStart;
			this.UpdateDisplay();
		}
	}
	
	
	#region Delegates

	public event OnButtonUp HandleButtonTriggered;

	public event OnButton HandleButtonTriggeredRef;

	public event OnVector HandleButtonTriggeredPos;

	public event OnButtonModeChanged HandleModeChanged;

	#endregion
	#endregion
	
	#region Initialize

	private void Awake(){
		this.mGameObject = this.gameObject;

		this.mTransform = this.transform;


		// Clones the on and off displays into children at the button's origin, drawn at sorting
		// order 1, and hides the source renderers.
		if(this.mOnDisplay!=null & this.mOffDisplay!=null){
			this.mOnToggleDisplay = (NoToggleRenderer) Instantiate(this.mOnDisplay);
			this.mOffToggleDisplay = (NoToggleRenderer) Instantiate(this.mOffDisplay);

			this.mOnToggleDisplay.transform.parent = this.gameObject.transform;
			this.mOffToggleDisplay.transform.parent = this.gameObject.transform;

			this.mOnToggleDisplay.transform.localPosition = Vector3.zero;
			this.mOffToggleDisplay.transform.localPosition = Vector3.zero;

			this.mOnToggleDisplay.renderer.sortingOrder=1;
			this.mOffToggleDisplay.renderer.sortingOrder=1;

			if(this.mOnToggleDisplay.mIsSizeToFit) this.mOnToggleDisplay.transform.localScale = Vector3.one;
			if(this.mOffToggleDisplay.mIsSizeToFit) this.mOffToggleDisplay.transform.localScale = Vector3.one;


			this.mOnDisplay.renderer.enabled=false;
			this.mOffDisplay.renderer.enabled=false;
		}

		// Moves the transform to the collider's world centre and re-centres the box on it, so the
		// hit tests can measure from the transform position; the cast requires the collider to be
		// a BoxCollider2D.
		if(this.collider2D!=null){
			Vector3 lCenter = this.collider2D.bounds.center;
			Vector3 lSize = this.collider2D.bounds.size;
			this.mHalfX = lSize.x*0.5f;
			this.mHalfY = lSize.y*0.5f;
			this.mTransform.position = lCenter;

			 ( (BoxCollider2D) this.collider2D).center = Vector3.zero;
			 ( (BoxCollider2D) this.collider2D).size = lSize;

			if(this.mMode!=DisplayMode.kDisabled){

				if(this.mOnToggleDisplay!=null && this.mIsSizeScreenPercent){
					// Scales with screen height relative to 800 pixels, e.g. 1600 doubles it, then
					// moves the clone by -10 in local z.
					this.mOnToggleDisplay.transform.localScale *= Screen.currentResolution.height/800f;
					this.mOnToggleDisplay.transform.localPosition += new Vector3(0,0,-10);

					// Shifts left by 100 times the difference between the scaled collider width
					// and NoScreenSpaceCamera's aspect width, e.g. width 2 at scale 1 and aspect
					// 1.5 give a shift of 50; that camera instance must exist here.
					this.mOnToggleDisplay.transform.position -= new Vector3(
						(lSize.x*this.transform.localScale.x*100)-(NoScreenSpaceCamera.sInstance.aspectRatioWidth*100),
						0,
						0);
				}
				
				if(this.mOffToggleDisplay!=null && this.mIsSizeScreenPercent){
					this.mOffToggleDisplay.transform.localScale *= Screen.currentResolution.height/800f;
					this.mOffToggleDisplay.transform.localPosition += new Vector3(0,0,-10);
					this.mOffToggleDisplay.transform.position -= new Vector3(
						(lSize.x*this.transform.localScale.x*100)-(NoScreenSpaceCamera.sInstance.aspectRatioWidth*100),
						0,
						0);
				}

			}
			
			if(this.mDisabledDisplay!=null){
				this.mDisabledDisplay.transform.localPosition += new Vector3(0,0,-10);
			}
		}

		this.mIsToggleOn =  this.mIsToggleOnStart;

	}
	#endregion 

	#region Events

	private void Start(){
		this.SetToggle(mIsToggleOnStart);
	}

	private void OnEnable(){
		// Subscriptions last only while enabled; OnDisable removes them, and Unity runs OnDisable
		// before OnDestroy.
		NoGameManager.sInstance.HandleGameMessage += this.Trigger;
		NoMouse.HandleMousePosition += this.TouchTrigger;
		NoScreenSpaceCamera.HandleMouseWorldPos += this.OnMouseWorldPosition;

		// Every enable restores the toggle to its start value, discarding runtime toggles unless
		// isToggleOn has set the start value.
		this.mIsToggleOn=this.mIsToggleOnStart;

		this.UpdateDisplay();

	}

	private void OnDisable(){
		NoGameManager.sInstance.HandleGameMessage -= this.Trigger;
		NoMouse.HandleMousePosition -= this.TouchTrigger;
		NoScreenSpaceCamera.HandleMouseWorldPos -= this.OnMouseWorldPosition;

		// Non-toggle buttons drop any on state when disabled.
		if(mIsToggle==false)this.mIsToggleOn=false;
	}

	private void OnDestroy(){
		NoGameManager.sInstance.HandleGameMessage -= this.Trigger;
	}

	/// <summary>
	/// Editor gizmo pass: while not disabled, shows the over display only during hover.
	/// </summary>
	private void OnDrawGizmos(){

		if(this.mMode!=DisplayMode.kDisabled){
			if(this.mOverDisplay!=null){
				if(this.mIsInputOver){
					this.mOverDisplay.renderer.enabled=true;
				}else{
					this.mOverDisplay.renderer.enabled=false;
				}
			}
		}


	}

	private void OnMouseWorldPosition(Vector3[] inPositions){
		if(this.mMode==DisplayMode.kDisabled)return;
		if(this.mIsMouseTrackDisabled)return;

		Vector3 lPos = this.mTransform.position;

		// The previous hover state is kept so events fire only on the frame the pointer enters,
		// not while it stays.
		this.mLastIsInputOver = this.mIsInputOver;

		this.mIsInputOver=false;

		Vector3 lOverPos = Vector3.zero;

		foreach(Vector3 lInputPos in inPositions){
			// Strict comparisons leave the edge outside, e.g. with centre x 0 and half width 1 an
			// input at x 1 misses; the first position inside wins.
			bool lIsWithinX = ( ( (lPos.x-this.mHalfX) < (lInputPos.x) ) &&
			   ( (lPos.x+this.mHalfX) > (lInputPos.x) ) );

			bool lIsWithinY = ( ( (lPos.y-this.mHalfY) < (lInputPos.y) ) &&
			                   ( (lPos.y+this.mHalfY) > (lInputPos.y) ) );

			if( lIsWithinX &  lIsWithinY){
				this.mIsInputOver=true;
				lOverPos = lInputPos;
				break;
			}


		}

		if(this.mIsInputOver){
			// The genuine check re-tests the matched position against the collider.
			if(this.mIsGenuineCheck){
				this.mIsInputOver = this.collider2D.OverlapPoint( lOverPos );
			}
		}

		if(this.mIsInputOver & (!this.mLastIsInputOver) ) {
			// A disabled component returns here with the new hover state already stored, so it
			// will not fire for this same entry later.
			if(!this.enabled)return;

			this.UpdateDisplay();

			if(this.HandleButtonTriggered!=null){
				foreach(OnButtonUp lCallback in this.HandleButtonTriggered.GetInvocationList())
					lCallback();
			}

			if(this.HandleButtonTriggeredRef!=null){
				foreach(OnButton lCallback in this.HandleButtonTriggeredRef.GetInvocationList())
					lCallback(this);
			}

			if(this.HandleButtonTriggeredPos!=null){
				foreach(OnVector lCallback in this.HandleButtonTriggeredPos.GetInvocationList()){
					lCallback(this.mTransform.localPosition);
				}
			}
		}
	}
	#endregion

	#region Interface

	/// <summary>
	/// Returns early for the current mode, so HandleModeChanged fires only on a real change;
	/// entering kDisabled also hides the on and off source renderers.
	/// </summary>
	public void SetMode(DisplayMode inMode){
		if(this.mMode==inMode)return;

		this.mMode = inMode;

		if(this.mOverDisplay!=null){
			this.mOverDisplay.renderer.enabled=false;

		}

		if(this.HandleModeChanged!=null){
			foreach(OnButtonModeChanged lCallback in this.HandleModeChanged.GetInvocationList()){
				lCallback(this.mMode);
			}

		}

		if(this.mMode==DisplayMode.kDisabled){
			if(this.mOnDisplay!=null){
				this.mOnDisplay.renderer.enabled=false;
				
			}
			if(this.mOffDisplay!=null){
				this.mOffDisplay.renderer.enabled=false;
				
			}
		}

		this.UpdateDisplay();
	}

	public void SetToggle(bool inIsOn){
		this.mIsToggleOn=inIsOn;

		this.UpdateDisplay();
	}

	private void Reset(){
		this.mIsInputOver = false;
	}

	#region Routines 



	#endregion

	#region Helper

	private void TouchTrigger(Vector3 inPos){
		if(this.mIsClickOnDown==false)return;
		// With a screen space camera the pointer is tested in world space (OnMouseWorldPosition).
		if(NoScreenSpaceCamera.sInstance!=null && !this.mIsMouseTrackDisabled)return;
		
		if(!this.enabled)return;

		this.mLastIsInputOver = this.mIsInputOver;

		// Treats the press as inside when within the half-diagonal of the button's centre, the
		// position Awake moved it to.
		this.mIsInputOver = ( (new Vector2(this.mTransform.position.x,mGameObject.transform.position.y)-new Vector2(inPos.x,inPos.y)).magnitude ) <=
			( (new Vector2(0,0)-new Vector2(this.mHalfX,mHalfY)).magnitude  );
		
		// Fires only on the press that moves the pointer inside, e.g. half extents 0.3 and 0.4
		// give a 0.5 radius; without a collider the radius is 0.
		if(this.mIsInputOver & (!this.mLastIsInputOver) ) this.Trigger();
		
	}
	
	private void Trigger(params object[] inArgs){
		// Any NoGameManager message reaches here, so the active, mode and hover checks decide
		// whether this button reacts.
		if(!IsActiveAndEnabled())return;
		if(this.mMode==DisplayMode.kDisabled)return;
		
		if(this.mIsClickOnDown){
			if(!this.IsTouchWithinPosition()) return;
		}
		
		this.mIsButtonTriggered=true;
		// Reset is called by name after 0.12 s and clears the hover state, so a click-on-down
		// button needs a fresh press; Unity also calls a method named Reset in the editor when the
		// component is reset.
		this.Invoke("Reset",0.12f);
		
		if(this.mIsToggle){
			// Toggling flips the state and updates only the source on and off renderers, not the
			// clones.
			this.mIsToggleOn=!this.mIsToggleOn;
			
			if(this.mOnDisplay!=null)this.mOnDisplay.renderer.enabled = ( this.mIsToggleOn);
			if(this.mOffDisplay!=null)this.mOffDisplay.renderer.enabled = ( !this.mIsToggleOn);
		}
		
		// This path raises only HandleButtonTriggered; the reference and position events come from
		// the hover path.
		if(this.HandleButtonTriggered!=null) this.HandleButtonTriggered();
	}

	private bool IsActiveAndEnabled(){
		return this.enabled && this.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Whether the last pointer test found the pointer inside the button.
	/// </summary>
	private bool IsTouchWithinPosition(){
		return this.mIsInputOver;
	}

	private void UpdateDisplay(){
		
		// Toggle buttons show the on or off look to match the state; other buttons always show the
		// off look.
		if(this.mIsToggle){
			if(this.mOffDisplay!=null) this.mOffDisplay.renderer.enabled=!this.mIsToggleOn;
			if(this.mOnDisplay!=null) this.mOnDisplay.renderer.enabled=this.mIsToggleOn;
			if(this.mOffToggleDisplay!=null) this.mOffToggleDisplay.renderer.enabled=!this.mIsToggleOn;
			if(this.mOnToggleDisplay!=null) this.mOnToggleDisplay.renderer.enabled=this.mIsToggleOn;

		}else{
			if(this.mOffDisplay!=null) this.mOffDisplay.renderer.enabled = true;
			if(this.mOnDisplay!=null) this.mOnDisplay.renderer.enabled = false;
			if(this.mOffToggleDisplay!=null) this.mOffToggleDisplay.renderer.enabled = true;
			if(this.mOnToggleDisplay!=null) this.mOnToggleDisplay.renderer.enabled = false;

		}

		// The over look follows the latest hover test, and the disabled look shows only in
		// kDisabled.
		if(this.mOverDisplay!=null) this.mOverDisplay.renderer.enabled = this.mIsInputOver;

		if(this.mDisabledDisplay!=null) this.mDisabledDisplay.renderer.enabled = (this.mMode==DisplayMode.kDisabled);

		if(this.mOnToggleDisplay!=null) this.mOnToggleDisplay.renderer.enabled = (this.mMode==DisplayMode.kDisabled);
		if(this.mOffToggleDisplay!=null) this.mOffToggleDisplay.renderer.enabled = (this.mMode==DisplayMode.kDisabled);
	}
	
	#endregion

	#endregion

}
