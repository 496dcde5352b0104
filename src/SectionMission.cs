/*
 * Counts section exits whose custom behavior string equals mName. The mission completes at the
 * first game over where the count has reached mCount, which then unhooks the handlers and resets
 * the count. A game over short of the target keeps the count, so exits keep adding up across game
 * overs: 3 and then 3 more reach 6 against an mCount of 5.
 */
using UnityEngine;

public class SectionMission : Mission 
{
    public string mName;
    public int mCount;

    private int mRunningCount;

    //--------------------------------Delegate functions-------------------------------
    private void OnGameOver() 
    {
        if (mRunningCount >= mCount)
        {
            Game.sInstance.HandleGameOver -= OnGameOver;
            ((Player)FindObjectOfType(typeof(Player))).HandleSectionExit -= OnSectionExit;

            SetCompleted();
            mRunningCount = 0;
        }
    }
    private void OnSectionExit(string inName) 
    {
        if (inName == mName)
            mRunningCount += 1;
    }
    public override void SetEnabled() 
    {
        mIsEnabled = true;
        Game.sInstance.HandleGameOver -= OnGameOver;
        Game.sInstance.HandleGameOver += OnGameOver;

        Player aPlayer = (Player)FindObjectOfType(typeof(Player));
        aPlayer.HandleSectionExit -= OnSectionExit;
        aPlayer.HandleSectionExit += OnSectionExit;
    }
    //-------------------------------------------------------------------------------
}
