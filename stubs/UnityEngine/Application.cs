// Stand-in for Unity's Application (engine not rebuilt): always playing; OpenURL writes the URL to standard output and keeps it in Host.LastUrl.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		public static void OpenURL(string url)
		{
			Host.LastUrl = url;
			Console.WriteLine("OpenURL: " + url);
		}
	}
}
