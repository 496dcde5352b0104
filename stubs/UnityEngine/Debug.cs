// Stand-in for Unity's Debug (engine not rebuilt): log lines go to standard output (errors to standard error) and to Host.Logs; lines are not drawn.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(message, Console.Out); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write(message, Console.Out); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Write(message, Console.Error); }
		public static void LogError(object message, Object context) { LogError(message); }

		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

		static void Write(object inMessage, System.IO.TextWriter inWriter)
		{
			string tText = inMessage == null ? "Null" : inMessage.ToString();
			Host.Logs.Add(tText);
			inWriter.WriteLine(tText);
		}
	}
}
