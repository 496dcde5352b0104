// Stand-in for Unity's PlayerPrefs (engine not rebuilt): typed values in memory, written to the plain file Host.PrefsPath on Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> sValues;

		// Read lazily from the file on the first access after a new run or Host.Clear.
		static Dictionary<string, object> Values { get { return sValues ?? (sValues = Load(Host.PrefsPath)); } }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		// One line a key: type, key and value, tab separated and escaped.
		public static void Save()
		{
			if (sValues == null) return;
			var tLines = new List<string>();
			foreach (KeyValuePair<string, object> p in sValues.OrderBy(p => p.Key, System.StringComparer.Ordinal))
			{
				string tType = p.Value is int ? "int" : p.Value is float ? "float" : "string";
				string tValue = p.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				tLines.Add(tType + "\t" + Escape(p.Key) + "\t" + Escape(tValue));
			}
			string tDirectory = Path.GetDirectoryName(Path.GetFullPath(Host.PrefsPath));
			Directory.CreateDirectory(tDirectory);
			File.WriteAllLines(Host.PrefsPath, tLines);
		}

		internal static void Drop() { sValues = null; }

		static Dictionary<string, object> Load(string inPath)
		{
			var tValues = new Dictionary<string, object>();
			if (!File.Exists(inPath)) return tValues;
			foreach (string tLine in File.ReadAllLines(inPath))
			{
				string[] tParts = tLine.Split('\t');
				if (tParts.Length != 3) continue;
				string tKey = Unescape(tParts[1]), tValue = Unescape(tParts[2]);
				if (tParts[0] == "int") tValues[tKey] = int.Parse(tValue, CultureInfo.InvariantCulture);
				else if (tParts[0] == "float") tValues[tKey] = float.Parse(tValue, CultureInfo.InvariantCulture);
				else tValues[tKey] = tValue;
			}
			return tValues;
		}

		static string Escape(string inText) { return inText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string inText)
		{
			var tBuilder = new StringBuilder();
			for (int i = 0; i < inText.Length; i++)
			{
				char c = inText[i];
				if (c != '\\' || i + 1 == inText.Length) { tBuilder.Append(c); continue; }
				char n = inText[++i];
				tBuilder.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
			}
			return tBuilder.ToString();
		}
	}
}
