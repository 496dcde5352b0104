// Stand-in for Unity's Rect (engine not rebuilt): a 2D rectangle from its corner (x, y) and its size.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float inX, float inY, float inWidth, float inHeight) { x = inX; y = inY; width = inWidth; height = inHeight; }

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "(x:" + x.ToString("F2", c) + ", y:" + y.ToString("F2", c) + ", width:" + width.ToString("F2", c) + ", height:" + height.ToString("F2", c) + ")";
		}
	}
}
