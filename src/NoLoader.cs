/*
 * Begins a level change by spawning a GameObject with a NoLoader component and setting static
 * fields that the new instance reads. Load(string) and Load(string, string) store sLevelName
 * first, while Load() keeps whatever name was stored before. Start then runs Cleanup, which drops
 * NoGui's static instances and unloads unused assets when any instances exist, forces a garbage
 * collection and sets sIsCleanupRequired.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Utility/NoLoader")]
public class NoLoader : MonoBehaviour
{
    public static bool   sIsLoadOnStart     = false;
    public static string sLevelName         = "";

    public static bool sIsCleanupRequired = false;

    public static void Load()
    {

        GameObject tGameObject = new GameObject();
        tGameObject.AddComponent<NoLoader>();
        // The flag is set after AddComponent but is still seen, because Unity calls Start later,
        // not inside AddComponent.
        sIsLoadOnStart = true;
    }

    public static void Load(string inLevelName)
    {
        sLevelName = inLevelName;
        
        NoLoader.Load();
    }

    public static void Load(string inLevelName, string inLoaderName)
    {
        sLevelName = inLevelName;

        GameObject tGameObject = new GameObject(inLoaderName);
        tGameObject.AddComponent<NoLoader>();
        sIsLoadOnStart = true;
    }

    private void Start()
    {
        if (sIsLoadOnStart)
        {
            Cleanup();
        }
    }

    private void Cleanup()
    {
        // Gui Cleanup
        if (NoGui.sInstances != null && NoGui.sInstances.Count != 0)
        {
            NoGui.sInstances = null;

            NoGui.sInstance = null;

            Resources.UnloadUnusedAssets();
        }

        // GC Cleanup
        System.GC.Collect();

        sIsCleanupRequired = true;
    }
}
