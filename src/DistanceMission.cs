/*
 * Completes the mission at game over once the run's distance reaches mDis, so 149.6 against 150
 * fails; otherwise the handler stays subscribed for the next game over.
 */
using UnityEngine;

public class DistanceMission : Mission 
{
    public int mDis;

    //--------------------------------Delegate functions-------------------------------
    private void OnGameOver() 
    {
        if (Game.sInstance.GetDistance() >= mDis)
        {
            Game.sInstance.HandleGameOver -= OnGameOver;
            SetCompleted();
        }
    }
    public override void SetEnabled() 
    {
        mIsEnabled = true;
        // Remove-then-add keeps a single subscription across repeated calls.
        Game.sInstance.HandleGameOver -= OnGameOver;
        Game.sInstance.HandleGameOver += OnGameOver;
    }
    //-------------------------------------------------------------------------------
}
