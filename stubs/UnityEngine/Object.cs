// Stand-in for Unity's Object and ScriptableObject (engine not rebuilt): names, null-after-Destroy equality, Instantiate with Unity's serialized-field copy, Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int sNextId;

		[SerializeField] string mName;
		int mId;
		internal bool mDestroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		public int GetInstanceID() { if (mId == 0) mId = ++sNextId; return mId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && mDestroyed; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		static bool IsNull(Object o) { return o is null || o.mDestroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { bool tA = IsNull(a), tB = IsNull(b); return tA || tB ? tA && tB : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		#region Instantiate

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		static Object Clone(Object inOriginal, bool inIsPlaced, Vector3 inPosition, Quaternion inRotation)
		{
			var tMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject tSource = inOriginal is Component c ? c.gameObject : inOriginal as GameObject;
			if (tSource is null)
			{
				Object tCopy = (Object)NewInstance(inOriginal.GetType());
				tMap[inOriginal] = tCopy;
				CopyFields(inOriginal, tCopy, inOriginal.GetType(), tMap, 0);
				tCopy.name = inOriginal.name + "(Clone)";
				return tCopy;
			}
			var tPairs = new List<KeyValuePair<Object, Object>>();
			GameObject tRoot = CloneTree(tSource, null, tMap, tPairs);
			foreach (KeyValuePair<Object, Object> p in tPairs) CopyFields(p.Key, p.Value, p.Key.GetType(), tMap, 0);
			tRoot.name = tSource.name + "(Clone)";
			// The clone sits at the root where the original was in the world (or where it is placed).
			Transform t = tRoot.transform;
			t.localPosition = inIsPlaced ? inPosition : tSource.transform.position;
			t.localRotation = inIsPlaced ? inRotation : tSource.transform.rotation;
			t.localScale = tSource.transform.lossyScale;
			Host.ActiveChanged(tRoot, false);
			return (Object)tMap[inOriginal];
		}

		static GameObject CloneTree(GameObject inSource, Transform inParent, Dictionary<object, object> inMap, List<KeyValuePair<Object, Object>> inPairs)
		{
			GameObject g = new GameObject(inSource.name);
			inMap[inSource] = g;
			inPairs.Add(new KeyValuePair<Object, Object>(inSource, g));
			foreach (Component c in inSource.mComponents)
			{
				Component n = c is Transform ? g.transform : g.Attach((Component)NewInstance(c.GetType()));
				inMap[c] = n;
				inPairs.Add(new KeyValuePair<Object, Object>(c, n));
			}
			g.transform.Link(inParent);
			foreach (Transform tChild in inSource.transform.mChildren) CloneTree(tChild.gameObject, g.transform, inMap, inPairs);
			return g;
		}

		internal static object NewInstance(Type t)
		{
			bool tHasDefault = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			return tHasDefault ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
		}

		// Unity's rule: public or [SerializeField] instance fields, not readonly/[NonSerialized], of a serializable kind.
		static void CopyFields(object inSource, object inTarget, Type inType, Dictionary<object, object> inMap, int inDepth)
		{
			for (Type t = inType; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
						f.SetValue(inTarget, CopyValue(f.GetValue(inSource), f.FieldType, inMap, inDepth));
		}

		static bool IsSerializable(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
			return (t.IsValueType && t.Namespace == "UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
		static bool IsElement(Type t) { return !t.IsArray && !IsList(t) && IsSerializable(t); }

		static object CopyValue(object inValue, Type inType, Dictionary<object, object> inMap, int inDepth)
		{
			if (inValue == null) return null;
			if (inValue is Object o) return inMap.TryGetValue(o, out object tMapped) ? tMapped : o;
			Type t = inValue.GetType();
			if (t.IsPrimitive || t.IsEnum || inValue is string) return inValue;
			if (inValue is Array tArray)
			{
				Type tElement = t.GetElementType();
				Array tCopy = Array.CreateInstance(tElement, tArray.Length);
				for (int i = 0; i < tArray.Length; i++) tCopy.SetValue(CopyValue(tArray.GetValue(i), tElement, inMap, inDepth), i);
				return tCopy;
			}
			if (IsList(t))
			{
				Type tElement = t.GetGenericArguments()[0];
				IList tCopy = (IList)Activator.CreateInstance(t);
				foreach (object tItem in (IList)inValue) tCopy.Add(CopyValue(tItem, tElement, inMap, inDepth));
				return tCopy;
			}
			if (t.IsValueType)
			{
				// inValue is already a fresh boxed copy; remap what it holds in place.
				if (t.Namespace != "UnityEngine") CopyFields(inValue, inValue, t, inMap, inDepth + 1);
				return inValue;
			}
			if (inDepth >= 7) return null;
			// This stub builds the copy from the value's runtime type, so a derived instance in a
			// base-typed field stays derived, and a null class field stays null (see the null
			// check at the top). Unity's serializer goes by the declared field type and fills a
			// null field of a serializable class with a new instance.
			object tNew = NewInstance(t);
			CopyFields(inValue, tNew, t, inMap, inDepth + 1);
			return tNew;
		}

		#endregion

		#region Destroy and Find

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Host.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if (obj) Host.DestroyNow(obj); }

		// No other scene is ever loaded, so every object already stays.
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type)
		{
			Object[] tFound = FindObjectsOfType(type);
			return tFound.Length > 0 ? tFound[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var tFound = new List<Object>();
			foreach (GameObject g in Host.sObjects) if (type.IsInstanceOfType(g) && g.activeInHierarchy) tFound.Add(g);
			foreach (Component c in Host.sComponents) if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) tFound.Add(c);
			Object[] tResult = (Object[])Array.CreateInstance(type, tFound.Count);
			for (int i = 0; i < tResult.Length; i++) tResult[i] = tFound[i];
			return tResult;
		}

		#endregion
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// This stub only constructs the object. Unity's ScriptableObject.CreateInstance also calls
		/// the new object's Awake and OnEnable, which are never sent here.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)NewInstance(typeof(T)); }
	}
}
