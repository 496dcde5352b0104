/*
 * Counts the player's spin stops while the player is treated as alive, and completes the mission
 * at a game over where the count has reached mSpinCount. The first death after SetEnabled wipes
 * the count and clears the alive flag, so later spin stops no longer count until SetEnabled runs
 * again.
 */
using UnityEngine;

public class SpinMission : Mission 
{
    public int mSpinCount;

    private bool mIsPlayerAlive;
    private int mRunningCount;

    //--------------------------------Delegate functions-------------------------------
    private void OnGameOver() 
    {
        if (mRunningCount >= mSpinCount)
        {
            Game.sInstance.HandleGameOver -= OnGameOver;
            Player aPlayer = (Player)FindObjectOfType(typeof(Player));
            aPlayer.HandleDeath -= OnDeath;
            aPlayer.HandleSpinStop -= OnSpinStop;

            SetCompleted();
            mRunningCount = 0;
        }
    }
    private void OnDeath(Vector3 inVel) 
    {
        if (mIsPlayerAlive)
        {
            mRunningCount = 0;
            mIsPlayerAlive = false;
        }
    }
    /// <summary>
    /// Player raises HandleSpinStop just before HandleDeath, so a spin's increment lands before
    /// OnDeath runs.
    /// </summary>
    private void OnSpinStop() 
    {
        if (mIsPlayerAlive)
            mRunningCount += 1;
    }
    public override void SetEnabled() 
    {
        mIsPlayerAlive = true;
        mIsEnabled = true;

        Game.sInstance.HandleGameOver -= OnGameOver;
        Game.sInstance.HandleGameOver += OnGameOver;

        Player aPlayer = (Player)FindObjectOfType(typeof(Player));
        aPlayer.HandleDeath -= OnDeath;
        aPlayer.HandleDeath += OnDeath;
        aPlayer.HandleSpinStop -= OnSpinStop;
        aPlayer.HandleSpinStop += OnSpinStop;
    }
    //-------------------------------------------------------------------------------
}
