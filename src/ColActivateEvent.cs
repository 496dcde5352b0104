using UnityEngine;
using System.Collections;

/// <summary>
/// Turns a collider on or off after a delay and tells the handler the new state; with inIsToggle
/// the collider goes back to the other state after the same delay again and the handler is told
/// that too. Runs on its own object, made on first use.
/// </summary>
public class ColActivateEvent : MonoBehaviour
{
	public delegate void OnBool(bool inIsActive);

	private static ColActivateEvent sInstance;

	public static ColActivateEvent Instance
	{
		get
		{
			if(sInstance == null)
				sInstance = new GameObject("ColActivateEvent").AddComponent<ColActivateEvent>();
			return sInstance;
		}
	}

	public void Play(Collider inCollider, float inDelay, OnBool inHandler, bool inIsActive, bool inIsToggle)
	{
		StartCoroutine(PlayCoroutine(inCollider, inDelay, inHandler, inIsActive, inIsToggle));
	}

	private IEnumerator PlayCoroutine(Collider inCollider, float inDelay, OnBool inHandler, bool inIsActive, bool inIsToggle)
	{
		yield return new WaitForSeconds(inDelay);
		inCollider.enabled = inIsActive;
		inHandler(inIsActive);

		if(inIsToggle)
		{
			yield return new WaitForSeconds(inDelay);
			inCollider.enabled = !inIsActive;
			inHandler(!inIsActive);
		}
	}
}
