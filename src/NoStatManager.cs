using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class NoStatManager
{
    // An id is the index of its key here.
    private static List<string> sKeys = new List<string>();
    // The int stats that have started, with their value read.
    private static List<NoStatInt> sStats = new List<NoStatInt>();
    private static Dictionary<int, List<NoStatInt.OnStatChanged>> sOnChanged = new Dictionary<int, List<NoStatInt.OnStatChanged>>();

    public static int ConvertId(string inKey)
    {
        int lId = sKeys.IndexOf(inKey);

        if(lId < 0)
        {
            sKeys.Add(inKey);
            lId = sKeys.Count - 1;
        }

        return lId;
    }

    /// <summary>
    /// The scene's stat with the id's key, else a new one; it reads its saved value on its first Get.
    /// </summary>
    public static NoStatInt GetInt(int inId)
    {
        string lKey = sKeys[inId];

        sStats.RemoveAll(lStat => lStat == null);

        foreach(NoStatInt lStat in sStats)
            if(lStat.mKey == lKey) return lStat;

        foreach(NoStatInt lStat in Object.FindObjectsOfType(typeof(NoStatInt)))
            if(lStat.mKey == lKey) return lStat;

        NoStatInt lNew = new GameObject(lKey).AddComponent<NoStatInt>();
        lNew.mKey = lKey;
        return lNew;
    }

    /// <summary>
    /// The handler hears every stat with the id's key, also one that starts later; its start counts as a change.
    /// </summary>
    public static void SetOnChanged(int inId, NoStatInt.OnStatChanged inHandler)
    {
        if(!sOnChanged.ContainsKey(inId))
            sOnChanged[inId] = new List<NoStatInt.OnStatChanged>();

        sOnChanged[inId].Add(inHandler);

        sStats.RemoveAll(lStat => lStat == null);

        foreach(NoStatInt lStat in sStats)
            if(lStat.mKey == sKeys[inId]) lStat.HandleStatChanged += inHandler;
    }

    /// <summary>
    /// Called by a stat once it has read its value.
    /// </summary>
    public static void AddStat(NoStatInt inStat)
    {
        sStats.Add(inStat);

        List<NoStatInt.OnStatChanged> lHandlers;

        if(!sOnChanged.TryGetValue(ConvertId(inStat.mKey), out lHandlers))
            return;

        // Handlers of destroyed objects (an earlier scene) are dropped.
        lHandlers.RemoveAll(lHandler => lHandler.Target is Object && (Object)lHandler.Target == null);

        foreach(NoStatInt.OnStatChanged lHandler in lHandlers)
            inStat.HandleStatChanged += lHandler;
    }
}
