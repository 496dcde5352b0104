/*
 * Counts trigger hits that happen while the player is in a checkpoint section with a non-empty
 * custom behavior string, capped at mJumpCount. Leaving such a section short of the target wipes
 * the count. At game over, a count at the target unhooks every handler, completes the mission and
 * resets the count.
 */
using UnityEngine;

public class PondMission : Mission 
{
    public int mJumpCount;

    private bool mIsInPond;
    private int mRunningCount;

    //--------------------------------Delegate functions-------------------------------
    private void OnTriggerHit(TriggerInfo.Type inTriggerInfoType) 
    {
        if (mIsInPond)
        {
            if (mRunningCount < mJumpCount)
            {
                mRunningCount += 1;
            }
        }
    }
    private void OnSectionExit(string inString) 
    {
        if (mIsInPond)
        {
            mIsInPond = false;

            // With mJumpCount 3, leaving after 2 hits drops the count to 0, while 3 hits survive
            // to game over.
            if (mRunningCount < mJumpCount)
            {
                mRunningCount = 0;
            }
        }
    }
    private void OnSectionEnter(Section inSection) 
    {
        // Set on each section change, so moving to any other section clears the flag without
        // touching the count.
        mIsInPond = (inSection.mType == Section.Type.kCheckpoint && inSection.mCustomBehavior.Length > 0);
    }
    private void OnGameOver() 
    {
        if (mRunningCount >= mJumpCount)
        {
            Game.sInstance.HandleGameOver -= OnGameOver;
            Player aPlayer = (Player)FindObjectOfType(typeof(Player));
            aPlayer.HandleTriggerHit -= OnTriggerHit;
            aPlayer.HandleSectionExit -= OnSectionExit;
            aPlayer.HandleSectionChanged -= OnSectionEnter;

            SetCompleted();
            mRunningCount = 0;
        }
    }
    public override void SetEnabled() 
    {
        mIsEnabled = true;
        // Each hook is removed before it is added, so repeated calls keep one subscription.
        Game.sInstance.HandleGameOver -= OnGameOver;
        Game.sInstance.HandleGameOver += OnGameOver;

        Player aPlayer = (Player)FindObjectOfType(typeof(Player));
        aPlayer.HandleTriggerHit -= OnTriggerHit;
        aPlayer.HandleTriggerHit += OnTriggerHit;
        aPlayer.HandleSectionExit -= OnSectionExit;
        aPlayer.HandleSectionExit += OnSectionExit;
        aPlayer.HandleSectionChanged -= OnSectionEnter;
        aPlayer.HandleSectionChanged += OnSectionEnter;
    }
    //-------------------------------------------------------------------------------
}
