// Stand-in for Unity's Bounds (engine not rebuilt): an axis-aligned box kept as centre and extents (half the size).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		Vector3 mCenter, mExtents;

		public Bounds(Vector3 inCenter, Vector3 inSize) { mCenter = inCenter; mExtents = inSize * 0.5f; }

		public Vector3 center { get { return mCenter; } set { mCenter = value; } }
		public Vector3 size { get { return mExtents * 2f; } set { mExtents = value * 0.5f; } }
		public Vector3 extents { get { return mExtents; } set { mExtents = value; } }
		/// <summary>
		/// Unlike Unity, where setting min or max moves that corner, here both can only be read.
		/// </summary>
		public Vector3 min { get { return mCenter - mExtents; } }
		public Vector3 max { get { return mCenter + mExtents; } }

		public bool Contains(Vector3 inPoint)
		{
			Vector3 lo = min, hi = max;
			return inPoint.x >= lo.x && inPoint.x <= hi.x && inPoint.y >= lo.y && inPoint.y <= hi.y && inPoint.z >= lo.z && inPoint.z <= hi.z;
		}

		public override string ToString() { return "Center: " + mCenter + ", Extents: " + mExtents; }
	}
}
