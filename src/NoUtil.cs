using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class NoUtil
{
    #region Public Methods

    public static void Cleanup()
    {
        // GC Cleanup
        System.GC.Collect();
    }
    
    #endregion
}
