/*
 * Keeps a list of every awake NoGui and the latest one in sInstance; OnDestroy removes the object
 * and clears sInstance only when it was that one.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Prisavio/Gui/NoGui")]
public class NoGui : MonoBehaviour
{
    public static List<NoGui> sInstances;
    public static NoGui sInstance;

    void Awake()
    {
        if(sInstances == null)
            sInstances = new List<NoGui>();

        sInstances.Add(this);
        sInstance = this;
    }

    void OnDestroy()
    {
        if(sInstances != null)
            sInstances.Remove(this);

        if(sInstance == this)
            sInstance = null;
    }
}
