using UnityEngine;
using System.Collections;

/// <summary>
/// Activates a boost pad after a delay: plays its effect, tells the handler, and with
/// inIsDestroy removes the pad. Runs on its own object, made on first use.
/// </summary>
public class ActivateBoostVFXEvent : MonoBehaviour
{
	public delegate void OnAction();

	private static ActivateBoostVFXEvent sInstance;

	public static ActivateBoostVFXEvent Instance
	{
		get
		{
			if(sInstance == null)
				sInstance = new GameObject("ActivateBoostVFXEvent").AddComponent<ActivateBoostVFXEvent>();
			return sInstance;
		}
	}

	public void Play(GameObject inBoost, float inDelay, OnAction inHandler, bool inIsDestroy)
	{
		StartCoroutine(PlayCoroutine(inBoost, inDelay, inHandler, inIsDestroy));
	}

	private IEnumerator PlayCoroutine(GameObject inBoost, float inDelay, OnAction inHandler, bool inIsDestroy)
	{
		yield return new WaitForSeconds(inDelay);

		// The pad's effect is its particle system, where it has one.
		ParticleSystem aVFX = inBoost.GetComponentInChildren<ParticleSystem>();
		if(aVFX != null)
			aVFX.Play();

		inHandler();

		if(inIsDestroy)
			Destroy(inBoost);
	}
}
