/*
 * Opens mUrl when the required NoButton fires. The mIsFacebook and mIsTwitter paths also mark the
 * app as left. The next OnApplicationPause call, whether pausing or resuming, then resumes banner
 * ads, dismisses an interstitial through NoAds and clears the mark.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Prisavio/Gui/NoUrlButton")]
[RequireComponent(typeof(NoButton))]
public class NoUrlButton : MonoBehaviour
{
    public string mUrl;
    public bool mIsFacebook;
    public bool mIsTwitter;

    private bool mIsAppLeft;

    void Awake()
    {
        NoButton aButton = GetComponent<NoButton>();
        aButton.mIsMouseTrackDisabled = true;
        aButton.HandleButtonTriggered += OnButtonTriggered;
    }

    private void OnButtonTriggered()
    {
        if(mIsFacebook)
        {
            // A coroutine started by name must match the method name exactly; renaming the method
            // breaks this call without a compile error.
            StartCoroutine("OnPauseFacebook");
        }
        else if(mIsTwitter)
        {
            StartCoroutine("OnPauseTwitter");
        }
        else
        {
            Application.OpenURL(mUrl);
        }
    }

    void OnApplicationPause(bool inIsPause)
    {
        if(mIsAppLeft)
        {
            NoAds.ResumeBannerAds();
            NoAds.DismissInterstitial();
            mIsAppLeft = false;
        }
    }

    IEnumerator OnPauseFacebook()
    {
        mIsAppLeft = true;
        Application.OpenURL(mUrl);

        yield return new WaitForSeconds(.5f);
    }

    IEnumerator OnPauseTwitter()
    {
        mIsAppLeft = true;
        Application.OpenURL(mUrl);

        yield return new WaitForSeconds(.5f);
    }
}
