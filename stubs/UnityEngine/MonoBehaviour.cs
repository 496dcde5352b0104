// Stand-in for Unity's MonoBehaviour and its yield instructions (engine not rebuilt): coroutines and Invoke, run by Host's frame loop.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName, value != null);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator tRoutine = Host.Call(this, m, value) as IEnumerator;
			return tRoutine == null ? null : Host.StartCoroutine(this, tRoutine, methodName);
		}

		public void StopCoroutine(string methodName) { Host.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Host.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }
		public void CancelInvoke() { Host.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mName;
		internal object mWait;
		internal int mFrame;
		internal float mUntil;
		internal bool mIsDone;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;
		public WaitForSeconds(float seconds) { mSeconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
