/*
 * Plays one traffic car animation at a time and chains the next when it ends. Awake routes every
 * car animation's int event to the shared TrafficAnimEnd event. OnEnable shows all cars and starts
 * one side; each end event then flips a coin for a side, shows one random renderer there and
 * replays the animation at Utility's fixed index.
 */
using UnityEngine;

public class Traffic : MonoBehaviour
{
	public Animation[] mLeftCarAnimations = null;
	public Animation[] mRightCarAnimations = null;
	public Renderer[] mLeftRenderers = null;
	public Renderer[] mRightRenderers = null;

	private void Awake()
	{
		NavEvents.TrafficAnimEnd.Instance.AddEvent(OnAnimEvent);

		// Each car's animation ends with an int event on its NoAnimEventListener.
		foreach(Animation aAnimation in mLeftCarAnimations)
			aAnimation.GetComponent<NoAnimEventListener>().HandleAnimEventInt += NavEvents.TrafficAnimEnd.Instance.Raise;
		foreach(Animation aAnimation in mRightCarAnimations)
			aAnimation.GetComponent<NoAnimEventListener>().HandleAnimEventInt += NavEvents.TrafficAnimEnd.Instance.Raise;
	}

	private void OnEnable()
	{
		for(int i=0; i<mLeftCarAnimations.Length; i++)
		{
			// Renderers are indexed by the animation array lengths, so each renderer array needs
			// at least as many entries.
			mLeftRenderers[i].enabled = true;
		}
		
		for(int i=0; i<mRightCarAnimations.Length; i++)
		{
			mRightRenderers[i].enabled = true;
		}		
		
		if(Random.Range(0, 2) == 0)
		{
			mLeftCarAnimations[Utility.gSectionTrafficLeftRandCarIndex].Play();
		}
		else
		{
			mRightCarAnimations[Utility.gSectionTrafficRightRandCarIndex].Play();
		}
	}

	private void OnAnimEvent(int inInt)
	{
		if(Random.Range(0, 2) == 0)
		{
			ShowCar(mLeftRenderers);
			mLeftCarAnimations[Utility.gSectionTrafficLeftRandCarIndex].Play();
		}
		else
		{
			ShowCar(mRightRenderers);
			mRightCarAnimations[Utility.gSectionTrafficRightRandCarIndex].Play();
		}
	}

	private void ShowCar(Renderer[] inRenderers)
	{
		for(int i=0; i<inRenderers.Length; i++)
		{
			inRenderers[i].enabled = false;
		}
		inRenderers[Random.Range(0, inRenderers.Length)].enabled = true;
	}
}
