/*
 * Base class for missions: a subclass overrides SetEnabled to hook the events it watches, and
 * calls SetCompleted once its goal is met. SetCompleted raises HandleCompleted, marks the
 * NoAchievement on the same object complete and clears mIsEnabled.
 */
using UnityEngine;

public class Mission : MonoBehaviour 
{
    public delegate void OnCompleted();

    public string mDescription;

    protected bool mIsEnabled;

    private NoAchievement mAchievement;

    public event OnCompleted HandleCompleted;

    //--------------------------------Delegate functions-------------------------------
    private void Awake() 
    {
        mAchievement = GetComponent<NoAchievement>();
    }
    //-------------------------------------------------------------------------------

    //--------------------------------Main functions-------------------------------
    public virtual void SetEnabled()
    {
    }
    protected void SetCompleted () 
    {
        // Listeners such as MissionManager.MissionUp run before the achievement is marked.
        if (HandleCompleted != null)
            HandleCompleted();
        
        mAchievement.SetCompleted(true);
        mIsEnabled = false;
    }
    //-------------------------------------------------------------------------------
}
