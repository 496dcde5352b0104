// Stand-in for Unity's Resources (engine not rebuilt): Load returns what the host registered with Host.RegisterResource, else null.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Host.LoadResource(path); }

		// Nothing is loaded from disk, so there is nothing to unload.
		public static void UnloadUnusedAssets() { }
	}
}
