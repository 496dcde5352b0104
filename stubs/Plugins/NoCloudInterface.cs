// Stand-in for the iCloud key-value store bridge: a plain stand-in kept in memory; observers are told of changes that come from the cloud.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class NoCloudInterface
{
	public static event Action<ArrayList> HandleStatChange;

	static readonly Dictionary<string, ArrayList> sStats = new Dictionary<string, ArrayList>();
	static readonly List<string> sObservers = new List<string>();

	static NoCloudInterface() { Host.Cleared += Reset; }

	public static void Reset()
	{
		HandleStatChange = null;
		sStats.Clear();
		sObservers.Clear();
	}

	public static ArrayList GetStats(string inKey)
	{
		ArrayList tValues;
		return sStats.TryGetValue(inKey, out tValues) ? new ArrayList(tValues) : null;
	}

	public static void SaveString(string inKey, string inValue) { Store(inKey, inValue); }

	public static void SaveFloat(string inKey, float inValue) { Store(inKey, inValue); }

	public static void SaveInt(string inKey, int inValue) { Store(inKey, inValue); }

	public static void DeleteStats(string[] inKeys)
	{
		foreach (string tKey in inKeys) sStats.Remove(tKey);
	}

	// Observer keys have the "=key1=key2=" form.
	public static void AddObserver(string inObserverKey) { sObservers.Add(inObserverKey); }

	public static void RemoveObserver(string inObserverKey) { sObservers.Remove(inObserverKey); }

	public static List<string> Observers { get { return new List<string>(sObservers); } }

	// A change that comes from the cloud (another device): stored, and told when some observer watches the key.
	public static void ChangeFromCloud(string inKey, object inValue)
	{
		Store(inKey, inValue);
		string tToken = "=" + inKey + "=";
		if (sObservers.Exists(tObserver => tObserver.Contains(tToken)) && HandleStatChange != null) HandleStatChange(GetStats(inKey));
	}

	static void Store(string inKey, object inValue) { sStats[inKey] = new ArrayList { inValue }; }
}
