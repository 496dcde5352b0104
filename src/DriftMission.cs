/*
 * Completes the mission at game over once the points added through Game.AddPoints reach mPoints;
 * otherwise the handler stays subscribed for the next game over.
 */
using UnityEngine;

public class DriftMission : Mission 
{
    public int mPoints;

    //--------------------------------Delegate functions-------------------------------
    private void OnGameOver() 
    {
        if (Game.sInstance.GetPoints() >= mPoints)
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
