/*
 * Completes the mission at game over once the run's coins reach mCoins; otherwise the handler
 * stays subscribed for the next game over.
 */
using UnityEngine;

public class BankMission : Mission 
{
    public int mCoins;

    //--------------------------------Delegate functions-------------------------------
    private void OnGameOver() 
    {
        if (Game.sInstance.GetCoins() >= mCoins)
        {
            Game.sInstance.HandleGameOver -= OnGameOver;
            SetCompleted();
        }
    }
    public override void SetEnabled() 
    {
        mIsEnabled = true;
        // Removing first keeps repeated SetEnabled calls from adding the handler twice.
        Game.sInstance.HandleGameOver -= OnGameOver;
        Game.sInstance.HandleGameOver += OnGameOver;
    }
    //-------------------------------------------------------------------------------
}
