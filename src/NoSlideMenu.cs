/*
 * Holds a menu's name, layout values and buttons, and reports to listeners. Start raises
 * HandleSettings with the menu itself, so listeners attached before Start, such as in their Awake,
 * can read or adjust the settings. SetMenuOn and SetMenuOff raise the matching events. Each raise
 * is skipped when nobody listens.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Gui/NoSlideMenu")]
public class NoSlideMenu : MonoBehaviour {
	
	public delegate void OnSlideMenuSettings(NoSlideMenu inSlideMenu);
	public delegate void OnNoSideMenuAction();
	
	public string mMenuName;
	
	public float mOffset;

	public float mDepth;
	
	public float mTransitionTime;

	public int mItemCount;

	public NoButton[] mButtons;

	public int mInitialButton;

	private bool mIsSliding;
	
	#region Delegates

	public event OnSlideMenuSettings HandleSettings;

	public event OnNoSideMenuAction HandleMenuOff;

	public event OnNoSideMenuAction HandleMenuOn;

	public event OnNoSideMenuAction HandleSlideLeft;

	public event OnNoSideMenuAction HandleSlideRight;

	#endregion

	#region Initialize

	private void Awake(){
	}

	private void Start(){
		if(this.HandleSettings!=null) this.HandleSettings(this);
	}

	#endregion

	#region Interface

	public void SetMenuOn(){
		if(this.HandleMenuOn!=null) this.HandleMenuOn();
	}

	public void SetMenuOff(){
		if(this.HandleMenuOff!=null) this.HandleMenuOff();
	}

	#endregion

	#region Events

	private void UpdateSwipeDir(){
	}

	#endregion
}
