using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from an empty scene, a fresh PlayerPrefs file and a fixed random sequence.
public abstract class TestBase : IDisposable
{
	protected TestBase()
	{
		Host.Clear();
		Host.PrefsPath = Path.Combine(Path.GetTempPath(), "race-test-" + Guid.NewGuid().ToString("N") + ".prefs");
		UnityEngine.Random.seed = 1;
	}

	public void Dispose()
	{
		Host.Clear();
		File.Delete(Host.PrefsPath);
	}

	// A new object under the given parent (or at the root) with a component of type T.
	protected static T Add<T>(string inName, GameObject inParent = null) where T : Component
	{
		GameObject aGameObject = new GameObject(inName);
		if (inParent != null)
			aGameObject.transform.parent = inParent.transform;
		return aGameObject.AddComponent<T>();
	}
}
