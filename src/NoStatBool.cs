/*
 * Keeps a bool stat that persists in PlayerPrefs under mKey, stored plainly as 1 or 0 or through
 * NoEncryption. Start loads it, or takes mInitialBool when nothing is stored, and registers the
 * key with NoActiveStats. The value is written back only on quit or pause, and only after a load;
 * SetStat never writes storage itself.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Math/NoStatBool")]
public partial class NoStatBool : MonoBehaviour
{
    public delegate void OnStatChanged(bool inBool);
    public event OnStatChanged HandleStatChanged;
    public event OnStatChanged HandleSaveStat;

    public string mKey;
    public bool mIsEncrypted;
    public bool mInitialBool;
    private bool mIsLoaded;
    private bool mBool;

    public bool value 
    { 
        set 
        {
            SetStat(value, true);
        } 
    }

    void Awake()
    {
    }

    void Start()
    {
        // An empty key leaves the stat unloaded, so Save never writes it.
        if(mKey.Equals(string.Empty))
            return;

        Init(mKey);
    }

    public void Init(string inKey)
    {
        mKey = inKey;

        if(PlayerPrefs.HasKey(mKey))
        {
            // The plain form reads any stored int other than 1 as false.
            mBool = mIsEncrypted ? NoEncryption.GetBool(mKey) : PlayerPrefs.GetInt(mKey) == 1;
        }
        else
        {
            mBool = mInitialBool;
        }

        mIsLoaded = true;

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
        mBool = mInitialBool;
    }

    public bool Get()
    {
        return mBool;
    }

    private void Save()
    {
        if(!mIsLoaded)
            return;

        if(HandleSaveStat != null)
            HandleSaveStat(mBool);

        if(mIsEncrypted)
            NoEncryption.SetBool(mKey, mBool);
        else
            PlayerPrefs.SetInt(mKey, mBool ? 1 : 0);
    }

    public void SetStat(bool inBool)
    {
        SetStat(inBool, false);
    }

    public void SetStat(bool inBool, bool inIsSave)
    {
        if(inIsSave && HandleSaveStat != null)
            HandleSaveStat(inBool);

        mBool = inBool;
        if(HandleStatChanged != null)
            HandleStatChanged(mBool);
    }
}
