using System;
using UnityEngine;
using Object = UnityEngine.Object;

// Every tk2d resource is wrapped in a tk2dResource object
// This needs to be derived from ScriptableObject
public class tk2dResource : ScriptableObject
{
    public Object objectReference;
}

// Entry in the master resource table of content
[Serializable]
public class tk2dResourceTocEntry
{
    public string resourceGUID;

    public string assetName;
    public string assetGUID;
}

[Serializable]
public class tk2dAssetPlatform
{
    public string name;
    public float scale;

    public tk2dAssetPlatform(string name, float scale)
    {
        this.name = name;
        this.scale = scale;
    }
}

// tk2dSystem is a utility class which manages loading assets which are not part of
// a scene hierarchy at runtime.
// It also manages the master toc.
public partial class tk2dSystem : ScriptableObject
{
    private static tk2dSystem _inst = null;

    public const string guidPrefix = "tk2d/tk2d_";
    public const string assetName = "tk2d/tk2dSystem";
    public const string assetFileName = "tk2dSystem.asset";

    [SerializeField] // to keep it around on scripting reload
    tk2dResourceTocEntry[] allResourceEntries;

    /// <summary>
    /// This field is not serialized, so scale changes from CurrentPlatform last only for the
    /// session.
    /// </summary>
    [NonSerialized]
    public tk2dAssetPlatform[] assetPlatforms = new tk2dAssetPlatform[] {
		new tk2dAssetPlatform("", 1.0f) // default platform
	};

    // The single instance: the one in Resources, else a new one.
    public static tk2dSystem inst
    {
        get
        {
            // The instance is cached after the first lookup. Resources.Load runs again only if the
            // cached object is null or destroyed.
            if (_inst == null)
            {
                _inst = Resources.Load(assetName) as tk2dSystem;
                if (_inst == null)
                    _inst = new tk2dSystem();
            }
            return _inst;
        }
    }

    static string currentPlatform;
    /// <summary>
    /// The matching platform gets scale 1 and every other 0.5. An unknown name halves all scales
    /// and leaves currentPlatform unchanged. "" resets only the default entry.
    /// </summary>
    public static string CurrentPlatform
    {
        set
        {
            tk2dSpriteCollection.displayedPlatformWarning = false;

            if (value == "")
            {
                currentPlatform = "";
                tk2dSystem.inst.assetPlatforms[0].scale = 1.0f;
            }
            else
            {
                foreach (var p in tk2dSystem.inst.assetPlatforms)
                {
                    if (p.name == value)
                    {
                        currentPlatform = p.name;
                        p.scale = 1.0f;
                    }
                    else
                    {
                        p.scale = 0.5f;
                    }
                }
            }
        }
    }

    //////////////////////////
    // INTERNAL USE ONLY BELOW
    //////////////////////////
    tk2dSystem()
    {
    }
}
