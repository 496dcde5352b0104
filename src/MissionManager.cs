/*
 * Keeps one mission active, chosen by the Mission_Index stat. Awake clamps the stored index to the
 * array and enables that mission, and Start hooks MissionUp to its completion. MissionUp and
 * MissionDown unhook the current mission, move the index, then enable and hook the mission at the
 * new index. They then announce its description through HandleMissionSet, and OnIndexChanged also
 * announces it whenever the stat reports a change.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {
    public delegate void OnStringBool(string inString, bool inIsComplete);

    public Mission[] mMissions;

    private NoStatInt mMissionIndexStat;

    public event OnStringBool HandleMissionSet;

    //--------------------------------Delegate functions-------------------------------
    private void Awake () 
    {
        mMissionIndexStat = NoStatManager.GetInt(NoStatManager.ConvertId("Mission_Index"));
        // A stored index past the end is pulled back to the last mission; for example, 7 with five
        // missions becomes 4.
        if (mMissionIndexStat.Get() >= mMissions.Length)
            mMissionIndexStat.SetStat(mMissions.Length - 1);

        NoStatManager.SetOnChanged(NoStatManager.ConvertId("Mission_Index"), OnIndexChanged);

        int aIndex = mMissionIndexStat.Get();
        if (aIndex >= mMissions.Length) 
        {
            aIndex = mMissions.Length - 1;
            mMissionIndexStat.SetStat(aIndex);
        }

        mMissions[aIndex].SetEnabled();
    }
    private void Start () 
    {
        // Done in Start so that Awake has already clamped the index.
        mMissions[mMissionIndexStat.Get()].HandleCompleted += MissionUp;
    }
    private void OnIndexChanged(int inInt) 
    {
        if (HandleMissionSet != null)
            HandleMissionSet(mMissions[inInt].mDescription, false);
    }
    public void MissionUp() 
    {
        // Unhooking before the index moves stops the old mission's later completions from moving
        // the index.
        mMissions[mMissionIndexStat.Get()].HandleCompleted -= MissionUp;

        mMissionIndexStat.Increment(1);
        mMissionIndexStat.Limit(mMissions.Length - 1, mMissions.Length - 1);

        int aIndex = mMissionIndexStat.Get();

        mMissions[aIndex].SetEnabled();
        mMissions[aIndex].HandleCompleted += MissionUp;

        if (HandleMissionSet != null)
            HandleMissionSet(mMissions[mMissionIndexStat.Get()].mDescription, true);
    }
    public void MissionDown() 
    {
        mMissions[mMissionIndexStat.Get()].HandleCompleted -= MissionUp;

        // Stepping down from the first mission stays at index 0.
        mMissionIndexStat.Increment(mMissionIndexStat.Get() > 0 ? -1 : 0);
        mMissionIndexStat.Limit(mMissions.Length - 1, mMissions.Length - 1);

        int aIndex = mMissionIndexStat.Get();

        mMissions[aIndex].SetEnabled();
        mMissions[aIndex].HandleCompleted += MissionUp;

        if (HandleMissionSet != null)
            HandleMissionSet(mMissions[mMissionIndexStat.Get()].mDescription, false);
    }
    //-------------------------------------------------------------------------------
}
