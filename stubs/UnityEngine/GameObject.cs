// Stand-in for Unity's GameObject (engine not rebuilt): a named, layered, activatable holder of components, registered in the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[SerializeField] bool mActiveSelf = true;
		[SerializeField] int mLayer;
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mDying;
		readonly Transform mTransform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Host.sObjects.Add(this);
			mTransform = (Transform)Attach(new Transform());
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get { return mLayer; } set { mLayer = value; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		#region Active state

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform tParent = mTransform.mParent;
				return mActiveSelf && (tParent is null || tParent.gameObject.activeInHierarchy);
			}
		}

		public bool active { get { return mActiveSelf; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool tWasActive = activeInHierarchy;
			mActiveSelf = value;
			Host.ActiveChanged(this, tWasActive);
		}

		#endregion

		#region Components

		internal Component Attach(Component inComponent)
		{
			inComponent.mGameObject = this;
			mComponents.Add(inComponent);
			Host.sComponents.Add(inComponent);
			if (inComponent is MonoBehaviour b) Host.sBehaviours.Add(b);
			return inComponent;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type tRequired in new[] { r.m_Type0, r.m_Type1 })
					if (tRequired != null && GetComponent(tRequired) == null) AddComponent(tRequired);
			Component c = Attach((Component)NewInstance(componentType));
			if (activeInHierarchy) Host.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var tFound = new List<T>();
			foreach (Component c in mComponents) if (c is T t) tFound.Add(t);
			return tFound.ToArray();
		}

		// Self first, then the children depth-first, inactive ones included.
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		/// <summary>
		/// Unlike Unity, whose GetComponentInChildren skips components on inactive GameObjects
		/// unless includeInactive is passed, this stub returns them too.
		/// </summary>
		public Component GetComponentInChildren(Type type)
		{
			Component c = GetComponent(type);
			if (!(c is null)) return c;
			foreach (Transform tChild in mTransform.mChildren)
			{
				c = tChild.gameObject.GetComponentInChildren(type);
				if (!(c is null)) return c;
			}
			return null;
		}

		#endregion

		public void SendMessage(string methodName) { Host.SendMessage(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Host.SendMessage(this, methodName, value, true); }

		/// <summary>
		/// The name is compared whole, so "Parent/Child" only finds an object literally named that.
		/// Unity's GameObject.Find treats a name containing '/' as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Host.sObjects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}
}
