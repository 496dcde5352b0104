using UnityEngine;

public class BankMission : Mission 
{
    public int mCoins;

    //--------------------------------Delegate functions-------------------------------
    private void OnGameOver() 
    {
        // Checked once per game over, against the coins held at that moment.
        if (Game.sInstance.GetCoins() >= mCoins)
            SetCompleted();
    }
    public override void SetEnabled() 
    {
        mIsEnabled = true;
        Game.sInstance.HandleGameOver += OnGameOver;
    }
    //-------------------------------------------------------------------------------
}
