/*
 * Keeps a string stat that persists in PlayerPrefs under mKey, stored plainly or through
 * NoEncryption. Start loads the stored text, or mInitialString when none exists, and registers the
 * key with NoActiveStats; quitting or pausing writes it back, but only once loaded. Until Start
 * loads it or SetStat sets it, Get returns null.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Math/NoStatString")]
public partial class NoStatString : MonoBehaviour
{
    public delegate void OnStatChanged(string inString);
    public event OnStatChanged HandleStatChanged;
    public event OnStatChanged HandleSaveStat;

    public string mKey;
    public bool mIsEncrypted;
    public string mInitialString;
    private bool mIsLoaded;
    private string mString;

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
            mString = mIsEncrypted ? NoEncryption.GetString(mKey) : PlayerPrefs.GetString(mKey);
        }
        else
        {
            mString = mInitialString;
        }

        mIsLoaded = true;

        if (gameObject.GetComponent<NoStatString>() == null)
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
        // Pausing saves and leaves the key unregistered; resuming registers it again.
        NoActiveStats.RemoveStatSave(mKey);

        if (inIsPaused)
            Save();
        else NoActiveStats.AddStatSave(mKey, mIsEncrypted);
    }

    public void Reset()
    {
        // Reset raises no change event and writes nothing.
        mString = mInitialString;
    }

    public string Get()
    {
        return mString;
    }

    private void Save()
    {
        if (!mIsLoaded)
            return;

        if (HandleSaveStat != null)
            HandleSaveStat(mString);

        if (mIsEncrypted)
            NoEncryption.SetString(mKey, mString);
        else
            PlayerPrefs.SetString(mKey, mString);
    }

    public void SetStat(string inString)
    {
        SetStat(inString, false);
    }

    public void SetStat(string inString, bool inIsSave)
    {
        // HandleSaveStat gets the new text before it is stored; no storage is written here.
        if(inIsSave && HandleSaveStat != null)
            HandleSaveStat(inString);

        mString = inString;
        if(HandleStatChanged != null)
            HandleStatChanged(mString);
    }
}
