using System;
using UnityEngine;

[AddComponentMenu("Prisavio/Math/NoStatInt")]
public partial class NoStatInt : MonoBehaviour
{
    public delegate void OnStatChanged(int inInt);
    public event OnStatChanged HandleStatChanged;
    public event OnStatChanged HandleSaveStat;

    public bool mIsDebugLog;
    public bool mIsEncrypted;
    public bool mIsConstant;
    public string mKey;
    public int mInitialInt;
    
    private bool mIsInitial;
    private int mInt;

    void Awake()
    {
    }

    void Start()
    {
        if(mKey.Equals(string.Empty) || mKey == null)
            return;

        if(!mIsConstant && PlayerPrefs.HasKey(mKey))
        {
            mInt = mIsEncrypted ? NoEncryption.GetInt(mKey) : PlayerPrefs.GetInt(mKey);
        }
        else
        {
            mInt = mInitialInt;
        }

        if(gameObject.GetComponent<NoStatInt>() == null)
            return;

        NoActiveStats.AddStatSave(mKey, mIsEncrypted);
    }

    public void OverrideInitial(int inInitial)
    {
        mInitialInt = inInitial;
        mInt = mInitialInt;
    }

    void OnDestroy()
    {
        NoActiveStats.RemoveStatSave(mKey);
    }

    void OnApplicationQuit()
    {
        Save();
        NoActiveStats.RemoveStatSave(mKey);
        PlayerPrefs.SetInt(mKey, mInt);
    }

    void OnApplicationPause(bool inIsPaused)
    {
        NoActiveStats.RemoveStatSave(mKey);

        if (inIsPaused)
            Save();
        else NoActiveStats.AddStatSave(mKey, mIsEncrypted);
    }

    public void Reset()
    {
        mInt = mInitialInt;
    }

    public void SetStat(int inInt)
    {
        SetStat(inInt, false);
    }

    public void SetStat(int inInt, bool inIsSave)
    {
        if(mIsConstant && !mIsInitial)
        {
            mInt = inInt;
            if(HandleStatChanged != null)
                HandleStatChanged(mInt);
        }
        else if(!mIsConstant)
        {   
            mInt = inInt;
            if(HandleStatChanged != null)
                HandleStatChanged(mInt);

            if(mIsDebugLog)
                Debug.Log(Time.time + ": " + gameObject.name + ": SetStat: " + inInt);
        }

        mIsInitial = false;
    }
}
