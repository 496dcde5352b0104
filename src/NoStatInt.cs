/*
 * Keeps an int stat that persists in PlayerPrefs under mKey, stored plainly or through
 * NoEncryption. Load fills it once, from Start or from the first Get or SetStat, then registers
 * the component with NoStatManager and the key with NoActiveStats; quitting or pausing writes the
 * value back. With mIsConstant, the stored value is ignored and every load takes mInitialInt.
 */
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
    private bool mIsLoaded;
    private int mInt;

    void Awake()
    {
    }

    void Start()
    {
        Load();
    }

    /// <summary>
    /// Reads the value once, at Start or at the first Get or SetStat if that comes earlier (e.g. from another Awake).
    /// </summary>
    private void Load()
    {
        if(mIsLoaded || string.IsNullOrEmpty(mKey))
            return;

        if(!mIsConstant && PlayerPrefs.HasKey(mKey))
        {
            mInt = mIsEncrypted ? NoEncryption.GetInt(mKey) : PlayerPrefs.GetInt(mKey);
        }
        else
        {
            mInt = mInitialInt;
        }

        mIsLoaded = true;
        NoStatManager.AddStat(this);
        // Subscribers learn the loaded value the same way as a set one.
        if(HandleStatChanged != null)
            HandleStatChanged(mInt);

        if(gameObject.GetComponent<NoStatInt>() == null)
            return;

        NoActiveStats.AddStatSave(mKey, mIsEncrypted);
    }

    /// <summary>
    /// Raises no event and leaves mIsLoaded alone, so a Load that has not run yet replaces this
    /// value with the stored one when one exists and the stat is not constant.
    /// </summary>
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

    public int Get()
    {
        Load();
        return mInt;
    }

    private void Save()
    {
        if(!mIsLoaded)
            return;

        if(HandleSaveStat != null)
            HandleSaveStat(mInt);

        if(mIsEncrypted)
            NoEncryption.SetInt(mKey, mInt);
        else
            PlayerPrefs.SetInt(mKey, mInt);
    }

    public void ChangeIfHigh(int inInt)
    {
        // Keeps the highest value seen: at 5, passing 3 changes nothing and passing 8 sets 8.
        if(inInt > Get())
            SetStat(inInt);
    }

    /// <summary>
    /// Adds without raising HandleStatChanged; the Limit that follows sets and raises the result.
    /// </summary>
    public void Increment(int inInt)
    {
        mInt = Get() + inInt;
    }

    /// <summary>
    /// Sets the value, or inValue once past inMax (there is no lower bound), and raises the change.
    /// </summary>
    public void Limit(int inMax, int inValue)
    {
        // After Increment takes 9 to 11, Limit(10, 0) sets 0; with 9 unchanged, it sets 9 again
        // and still raises the event.
        SetStat(Get() > inMax ? inValue : Get());
    }

    public void SetStat(int inInt)
    {
        SetStat(inInt, false);
    }

    public void SetStat(int inInt, bool inIsSave)
    {
        Load();

        if(inIsSave && HandleSaveStat != null)
            HandleSaveStat(inInt);

        // Whichever branch runs sets the value and raises the change; only the non-constant branch
        // logs.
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
