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
        if(mKey.Equals(string.Empty))
            return;

        Init(mKey);
    }

    public void Init(string inKey)
    {
        mKey = inKey;

        mBool = mInitialBool;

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
        mBool = mInitialBool;
    }

    public void SetStat(bool inBool)
    {
        SetStat(inBool, false);
    }

    public void SetStat(bool inBool, bool inIsSave)
    {
        mBool = inBool;
        if(HandleStatChanged != null)
            HandleStatChanged(mBool);
    }
}
