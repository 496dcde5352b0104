/*
 * Holds the static list of persistent objects that NoDontDestroy checks and fills, plus a Cleanup
 * that forces a garbage collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class NoUtil
{
    public static List<GameObject> sDontDestroys = new List<GameObject>();

    #region Public Methods

    public static void Cleanup()
    {
        // GC Cleanup
        System.GC.Collect();
    }
    
    #endregion
}
