/*
 * Review prompt panel whose accept and decline buttons are wired in Awake, so both must be
 * assigned. Accepting marks the reviewed stat, opens the store review page for mAppId and hides
 * the panel. Declining sets the launch count stat to -1 and hides it. Hide deactivates the object
 * and, when asked, raises HandleHideReview.
 */
using UnityEngine;
[AddComponentMenu("Prisavio/Gui/NoReview")]
[RequireComponent(typeof(NoScreenSpace))]
public class NoReview : MonoBehaviour {
	public delegate void OnReviewAction();
	private static bool sIsFirstStart=false;
	
	public int mApplicationLaunchCount;

	public string mAppId;

	/// <summary>
	/// The review address is split in two so mAppId can sit between the parts.
	/// </summary>
	private static readonly string sReviewURLPartA = "itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=";
	private static readonly string sReviewURLPartB = "&mt=8&pageNumber=0&sortOrdering=2&onlyLatestVersion=false&from-time=0&to-time=103&time-zone=Africa/Blantyre";

	public NoButton mAcceptButton;
	public NoButton mDeclineButton;

	public NoStatInt mLaunchCountStat;
	public NoStatBool mIsReviewedStat;

	public event OnReviewAction HandleShowReview;

	public event OnReviewAction HandleHideReview;

	#region Initialize

	private void Awake(){
		this.mAcceptButton.HandleButtonTriggered += this.OnAcceptHit;
		this.mDeclineButton.HandleButtonTriggered += this.OnDeclineHit;
	}
	#endregion

	#region Events 

	private void Hide(bool inIsBroadcast){
		this.gameObject.SetActive(false);

		if(inIsBroadcast && this.HandleHideReview!=null) this.HandleHideReview();
	}

	void OnAcceptHit(){
		mIsReviewedStat.SetStat(true);		
		
		Application.OpenURL(sReviewURLPartA + mAppId + sReviewURLPartB);
		
		this.Hide(true);
		
	}
	
	void OnDeclineHit(){
		mLaunchCountStat.SetStat(-1);


		this.Hide(true);
	}	

	void Show(){

	}
	#endregion



}
