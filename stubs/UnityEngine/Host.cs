// Stand-in for the Unity player loop (engine not rebuilt): the scene registry, script messages by name, coroutines, invokes, the frame loop, and the host's controls that Unity has no API for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		sealed class PendingInvoke
		{
			public MonoBehaviour mTarget;
			public string mName;
			public float mTime;
		}

		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		internal static readonly List<Component> sComponents = new List<Component>();
		internal static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<PendingInvoke> sInvokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<Object, float>> sDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Object> sResources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> sMethods = new Dictionary<(Type, string, bool), MethodInfo>();
		static string sPrefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt";

		#region Host API

		public static event Action Cleared;

		public static List<string> Logs { get; } = new List<string>();
		public static List<Exception> Errors { get; } = new List<Exception>();
		public static string LastUrl { get; internal set; }
		public static string WebRoot { get; set; } = Environment.GetEnvironmentVariable("WWW_ROOT") ?? "http://localhost:8080/";
		public static string PrefsPath { get { return sPrefsPath; } set { sPrefsPath = value; PlayerPrefs.Drop(); } }

		public static void Step(int inFrames, float inDeltaTime) { for (int i = 0; i < inFrames; i++) Step(inDeltaTime); }

		public static void Step(float inDeltaTime = 1f / 30f)
		{
			Time.deltaTime = inDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			for (int i = 0; i < sBehaviours.Count; i++)
			{
				MonoBehaviour b = sBehaviours[i];
				if (!b.mStarted && IsRunning(b)) { b.mStarted = true; Send(b, "Start"); }
			}
			// This stub sets fixedDeltaTime to the scaled frame delta on every Step and runs
			// FixedUpdate and Rigidbody simulation exactly once per Step. In Unity, fixedDeltaTime
			// is a setting (0.02 by default) that the engine does not overwrite, and FixedUpdate
			// may run zero or several times in one frame.
			Time.fixedDeltaTime = Time.deltaTime;
			Broadcast("FixedUpdate");
			foreach (Component c in sComponents.ToArray())
				if (c is Rigidbody r && !r.mDestroyed && !r.isKinematic && r.gameObject.activeInHierarchy) r.Simulate(Time.fixedDeltaTime);
			Broadcast("Update");
			RunInvokes();
			RunCoroutines(false);
			Broadcast("LateUpdate");
			RunCoroutines(true);
			RunDestroys();
			Input.EndFrame();
		}

		/// <summary>
		/// In this stub, Quit only sends OnApplicationQuit and saves PlayerPrefs, and every object
		/// stays in the scene. In Unity, quitting also disables and destroys the objects, so
		/// OnDisable and OnDestroy follow.
		/// </summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in sBehaviours.ToArray()) if (b.mAwoken && !b.mDestroyed) Send(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Pause(bool inIsPaused)
		{
			foreach (MonoBehaviour b in sBehaviours.ToArray()) if (b.mAwoken && !b.mDestroyed) Send(b, "OnApplicationPause", inIsPaused, true);
		}

		public static void Clear()
		{
			foreach (GameObject g in sObjects.ToArray()) if (!g.mDestroyed && g.transform.mParent is null) DestroyNow(g);
			foreach (GameObject g in sObjects.ToArray()) { foreach (Component c in g.mComponents) c.mDestroyed = true; g.mDestroyed = true; }
			sObjects.Clear();
			sComponents.Clear();
			sBehaviours.Clear();
			sCoroutines.Clear();
			sInvokes.Clear();
			sDestroys.Clear();
			sResources.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Set(960, 640);
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			Logs.Clear();
			Errors.Clear();
			LastUrl = null;
			PlayerPrefs.Drop();
			if (Cleared != null) Cleared();
		}

		public static void SetMousePosition(Vector3 inPosition) { Input.sMousePosition = inPosition; }
		public static void SetMouseButton(int inButton, bool inIsDown) { Input.SetMouseButton(inButton, inIsDown); }
		public static void SetTouches(params Touch[] inTouches) { Input.sTouches = inTouches; }
		public static void SetKey(KeyCode inKey, bool inIsDown) { if (inIsDown) Input.sKeys.Add(inKey); else Input.sKeys.Remove(inKey); }
		public static void SetAcceleration(Vector3 inAcceleration) { Input.sAcceleration = inAcceleration; }
		public static void SetScreen(int inWidth, int inHeight) { Screen.Set(inWidth, inHeight); }

		public static void RegisterResource(string inPath, Object inObject) { sResources[inPath] = inObject; }

		#endregion

		#region Messages

		internal static Object LoadResource(string inPath) { return sResources.TryGetValue(inPath, out Object o) ? o : null; }

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		static bool IsRunning(MonoBehaviour b) { return b.mAwoken && !b.mDestroyed && b.enabled && b.gameObject.activeInHierarchy; }

		static void Broadcast(string inMessage)
		{
			foreach (MonoBehaviour b in sBehaviours.ToArray())
				if (b.mStarted && FindMethod(b.GetType(), inMessage, false) != null && IsRunning(b)) Send(b, inMessage);
		}

		// The most derived method of that name (private ones in base classes too), with no parameter or one.
		internal static MethodInfo FindMethod(Type inType, string inName, bool inHasArg)
		{
			var tKey = (inType, inName, inHasArg);
			if (sMethods.TryGetValue(tKey, out MethodInfo m)) return m;
			for (Type t = inType; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo tMethod in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					int tCount = tMethod.GetParameters().Length;
					if (tMethod.Name == inName && !tMethod.IsGenericMethodDefinition && tCount <= 1 && (m == null || tCount == (inHasArg ? 1 : 0))) m = tMethod;
				}
			return sMethods[tKey] = m;
		}

		internal static object Call(Component inTarget, MethodInfo inMethod, object inArg)
		{
			try { return inMethod.Invoke(inTarget, inMethod.GetParameters().Length == 0 ? null : new[] { inArg }); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}

		// A message that returns an IEnumerator (e.g. IEnumerator Start) runs as a coroutine, as in Unity.
		internal static void Send(Component inTarget, string inMessage, object inArg = null, bool inHasArg = false)
		{
			if (!(inTarget is MonoBehaviour b)) return;
			MethodInfo m = FindMethod(b.GetType(), inMessage, inHasArg);
			if (m != null && Call(b, m, inArg) is IEnumerator e) StartCoroutine(b, e, null);
		}

		internal static void SendMessage(GameObject inObject, string inMessage, object inArg, bool inHasArg)
		{
			if (!inObject.activeInHierarchy) return;
			bool tIsReceived = false;
			foreach (Component c in inObject.mComponents.ToArray())
			{
				if (!(c is MonoBehaviour) || FindMethod(c.GetType(), inMessage, inHasArg) == null) continue;
				tIsReceived = true;
				Send(c, inMessage, inArg, inHasArg);
			}
			if (!tIsReceived) Debug.LogError("SendMessage " + inMessage + " has no receiver!");
		}

		#endregion

		#region Activation and destruction

		internal static void Wake(Component c)
		{
			if (!c.mAwoken) { c.mAwoken = true; Send(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.mDestroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
		}

		internal static void ActiveChanged(GameObject inObject, bool inWasActive)
		{
			bool tIsActive = inObject.activeInHierarchy;
			if (tIsActive && !inWasActive) Activate(inObject);
			else if (!tIsActive && inWasActive) Deactivate(inObject);
		}

		// The first activation runs Awake.
		static void Activate(GameObject inObject)
		{
			foreach (Component c in inObject.mComponents.ToArray()) if (!c.mDestroyed && inObject.activeInHierarchy) Wake(c);
			foreach (Transform t in inObject.transform.mChildren.ToArray()) if (t.gameObject.activeSelf && inObject.activeInHierarchy) Activate(t.gameObject);
		}

		static void Deactivate(GameObject inObject)
		{
			foreach (Component c in inObject.mComponents.ToArray())
			{
				if (c is MonoBehaviour m) StopCoroutines(m, null);
				if (c.mAwoken && c is Behaviour b && b.enabled) Send(c, "OnDisable");
			}
			foreach (Transform t in inObject.transform.mChildren.ToArray()) if (t.gameObject.activeSelf) Deactivate(t.gameObject);
		}

		internal static void ScheduleDestroy(Object inObject, float inDelay) { sDestroys.Add(new KeyValuePair<Object, float>(inObject, Time.time + inDelay)); }

		static void RunDestroys()
		{
			for (int i = 0; i < sDestroys.Count;)
			{
				KeyValuePair<Object, float> d = sDestroys[i];
				if (d.Value <= Time.time) { sDestroys.RemoveAt(i); DestroyNow(d.Key); }
				else i++;
			}
		}

		internal static void DestroyNow(Object inObject)
		{
			if (inObject.mDestroyed) return;
			if (inObject is GameObject g) DestroyObject(g);
			else if (inObject is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (inObject is Component c) DestroyComponent(c);
			else inObject.mDestroyed = true;
		}

		static void DestroyObject(GameObject inObject)
		{
			if (inObject.mDying) return;
			var tTree = new List<GameObject>();
			Collect(inObject, tTree);
			foreach (GameObject g in tTree) g.mDying = true;
			foreach (GameObject g in tTree)
				if (g.activeInHierarchy)
					foreach (Component c in g.mComponents.ToArray()) if (c.mAwoken && c is Behaviour b && b.enabled) Send(c, "OnDisable");
			foreach (GameObject g in tTree)
				foreach (Component c in g.mComponents.ToArray()) if (c.mAwoken) Send(c, "OnDestroy");
			inObject.transform.Link(null);
			foreach (GameObject g in tTree)
			{
				foreach (Component c in g.mComponents) Forget(c);
				g.mDestroyed = true;
				sObjects.Remove(g);
			}
		}

		static void Collect(GameObject inObject, List<GameObject> inTree)
		{
			inTree.Add(inObject);
			foreach (Transform t in inObject.transform.mChildren) Collect(t.gameObject, inTree);
		}

		static void DestroyComponent(Component c)
		{
			if (c.mAwoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Send(c, "OnDisable");
			if (c.mAwoken) Send(c, "OnDestroy");
			c.gameObject.mComponents.Remove(c);
			Forget(c);
		}

		static void Forget(Component c)
		{
			c.mDestroyed = true;
			sComponents.Remove(c);
			if (!(c is MonoBehaviour b)) return;
			sBehaviours.Remove(b);
			StopCoroutines(b, null);
			CancelInvoke(b, null);
		}

		#endregion

		#region Coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour inOwner, IEnumerator inRoutine, string inName)
		{
			if (!inOwner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + inOwner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { mOwner = inOwner, mRoutine = inRoutine, mName = inName };
			sCoroutines.Add(c);
			Advance(c);
			return c;
		}

		// Runs to the next yield and notes what it waits on.
		static void Advance(Coroutine c)
		{
			try
			{
				if (!c.mRoutine.MoveNext()) { c.mIsDone = true; return; }
			}
			catch (Exception e) { c.mIsDone = true; Report(e); return; }
			c.mWait = c.mRoutine.Current;
			c.mFrame = Time.frameCount;
			if (c.mWait is WaitForSeconds w) c.mUntil = Time.time + w.mSeconds;
		}

		// null, 0 and anything else wait one frame.
		static bool IsReady(Coroutine c)
		{
			if (c.mIsDone || c.mWait is WaitForEndOfFrame || Time.frameCount <= c.mFrame) return false;
			if (c.mWait is WaitForSeconds) return Time.time >= c.mUntil;
			if (c.mWait is WWW www) return www.isDone;
			if (c.mWait is Coroutine tOther) return tOther.mIsDone;
			return true;
		}

		static void RunCoroutines(bool inIsEndOfFrame)
		{
			foreach (Coroutine c in sCoroutines.ToArray())
				if (inIsEndOfFrame ? !c.mIsDone && c.mWait is WaitForEndOfFrame : IsReady(c)) Advance(c);
			sCoroutines.RemoveAll(c => c.mIsDone);
		}

		internal static void StopCoroutines(MonoBehaviour inOwner, string inName)
		{
			foreach (Coroutine c in sCoroutines)
				if (ReferenceEquals(c.mOwner, inOwner) && (inName == null || c.mName == inName)) c.mIsDone = true;
		}

		internal static void Invoke(MonoBehaviour inTarget, string inName, float inDelay)
		{
			sInvokes.Add(new PendingInvoke { mTarget = inTarget, mName = inName, mTime = Time.time + inDelay });
		}

		internal static void CancelInvoke(MonoBehaviour inTarget, string inName)
		{
			sInvokes.RemoveAll(i => ReferenceEquals(i.mTarget, inTarget) && (inName == null || i.mName == inName));
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke i in sInvokes.Where(i => i.mTime <= Time.time).OrderBy(i => i.mTime).ToList())
			{
				if (!sInvokes.Remove(i)) continue;
				MethodInfo m = FindMethod(i.mTarget.GetType(), i.mName, false);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.mTarget.GetType().Name + "." + i.mName + " couldn't be called.");
				else Call(i.mTarget, m, null);
			}
		}

		#endregion
	}
}
