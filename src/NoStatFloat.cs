/*
 * Keeps a float stat that persists in PlayerPrefs under mKey, stored plainly or through
 * NoEncryption. Start loads the stored value, or mInitialFloat when none exists, and registers the
 * key with NoActiveStats; quitting or pausing writes it back once loaded. SetStat changes the
 * value and raises HandleStatChanged, raising HandleSaveStat first when inIsSave is set.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Math/NoStatFloat")]
public class NoStatFloat : MonoBehaviour
{
    public delegate void OnStatChanged(float inFloat);
    public event OnStatChanged HandleStatChanged;
    public event OnStatChanged HandleSaveStat;

    public bool mIsEncrypted;
    public string mKey;
    public float mInitialFloat;
    private bool mIsLoaded;
    private float mFloat;

    void Awake()
    {
    }

    void Start()
    {
        // An empty key skips loading, so Save later does nothing.
        if (mKey.Equals(string.Empty) || mKey == null)
            return;

        if(PlayerPrefs.HasKey(mKey))
        {
            // The encrypted form reads back through float.Parse, which throws on text that is not
            // a number.
            mFloat = mIsEncrypted ? NoEncryption.GetFloat(mKey) : PlayerPrefs.GetFloat(mKey);
        }
        else
        {
            mFloat = mInitialFloat;
        }

        mIsLoaded = true;

        if (gameObject.GetComponent<NoStatFloat>() == null)
            return;

        NoActiveStats.AddStatSave(mKey, mIsEncrypted);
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
        mFloat = mInitialFloat;
    }

    public float Get()
    {
        return mFloat;
    }

    private void Save()
    {
        if (!mIsLoaded)
            return;

        if (HandleSaveStat != null)
            HandleSaveStat(mFloat);

        if (mIsEncrypted)
            NoEncryption.SetFloat(mKey, mFloat);
        else
            PlayerPrefs.SetFloat(mKey, mFloat);
    }

    public void SetStat(float inFloat)
    {
        SetStat(inFloat, false);
    }

    public void SetStat(float inFloat, bool inIsSave)
    {
        // HandleSaveStat gets the new value before it is stored; no storage is written here.
        if(inIsSave && HandleSaveStat != null)
            HandleSaveStat(inFloat);

        mFloat = inFloat;
        if(HandleStatChanged != null)
            HandleStatChanged(mFloat);
    }
}
