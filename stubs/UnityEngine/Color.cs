// Stand-in for Unity's Color (engine not rebuilt): an RGBA colour with components in [0,1].
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Color
	{
		public float r, g, b, a;

		public Color(float inR, float inG, float inB, float inA) { r = inR; g = inG; b = inB; a = inA; }
		public Color(float inR, float inG, float inB) { r = inR; g = inG; b = inB; a = 1f; }

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "RGBA(" + r.ToString("F3", c) + ", " + g.ToString("F3", c) + ", " + b.ToString("F3", c) + ", " + a.ToString("F3", c) + ")";
		}
	}
}
