// Stand-in for Unity's Transform (engine not rebuilt): local position/rotation/scale, the parent chain for world values, and ordered children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 mLocalPosition;
		[SerializeField] Quaternion mLocalRotation = Quaternion.identity;
		[SerializeField] Vector3 mLocalScale = Vector3.one;
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();

		internal Transform() { }

		#region Local and world values

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return mParent is null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent is null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent is null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent is null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		/// <summary>
		/// Scales are multiplied axis by axis, ignoring parent rotation. Unity derives lossyScale
		/// from the world matrix, so the results differ under a rotated, non-uniformly scaled
		/// parent.
		/// </summary>
		public Vector3 lossyScale { get { return mParent is null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, position);
			return mParent is null ? v : mParent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v = mParent is null ? position : mParent.InverseTransformPoint(position);
			v = Quaternion.Inverse(mLocalRotation) * (v - mLocalPosition);
			return new Vector3(v.x / mLocalScale.x, v.y / mLocalScale.y, v.z / mLocalScale.z);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { mLocalRotation *= Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

		#endregion

		#region Hierarchy

		// Keeps the world position, rotation and scale, as Unity does.
		public Transform parent
		{
			get { return mParent; }
			set
			{
				if (ReferenceEquals(value, mParent)) return;
				Vector3 tPosition = position;
				Quaternion tRotation = rotation;
				Vector3 tScale = lossyScale;
				bool tWasActive = gameObject.activeInHierarchy;
				Link(value);
				position = tPosition;
				rotation = tRotation;
				Vector3 tParentScale = value is null ? Vector3.one : value.lossyScale;
				mLocalScale = new Vector3(tScale.x / tParentScale.x, tScale.y / tParentScale.y, tScale.z / tParentScale.z);
				Host.ActiveChanged(gameObject, tWasActive);
			}
		}

		internal void Link(Transform inParent)
		{
			if (!(mParent is null)) mParent.mChildren.Remove(this);
			mParent = inParent;
			if (!(inParent is null)) inParent.mChildren.Add(this);
		}

		public int childCount { get { return mChildren.Count; } }
		/// <summary>
		/// An out-of-range index throws the List's ArgumentOutOfRangeException, where Unity throws
		/// a UnityException.
		/// </summary>
		public Transform GetChild(int index) { return mChildren[index]; }

		public int GetSiblingIndex()
		{
			if (!(mParent is null)) return mParent.mChildren.IndexOf(this);
			int tIndex = 0;
			foreach (GameObject g in Host.sObjects)
			{
				if (ReferenceEquals(g.transform, this)) return tIndex;
				if (g.transform.mParent is null) tIndex++;
			}
			return -1;
		}

		// A child name or a "a/b" path of child names.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string tPart in name.Split('/'))
			{
				t = t.mChildren.Find(c => c.name == tPart);
				if (t is null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		#endregion
	}
}
