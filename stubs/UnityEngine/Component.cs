// Stand-in for Unity's Component and Behaviour (engine not rebuilt): a part of a GameObject, with the old shortcut properties and enable state.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken;
		internal bool mStarted;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }

		public override string name
		{
			get { return mGameObject is null ? base.name : mGameObject.name; }
			set { if (mGameObject is null) base.name = value; else mGameObject.name = value; }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }

		public void SendMessage(string methodName) { mGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (mAwoken && !mDestroyed && mGameObject.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}
}
