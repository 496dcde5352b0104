/*
 * Component keeping a line point, its transform and sprite renderers, with handlers for toggling
 * renderers and for high-distance section activation.
 */
using UnityEngine;

public class DistanceLine : MonoBehaviour
{
	private NoLinePoint 	mLinePoint;
	private Transform		mTransform;
	
	private Renderer[]		mSpriteRenderers;
	
	void Awake()
	{
	}

	// Use this for initialization
	void Start ()
	{
	}

	void SetRenderers(bool inIsOn)
	{
	}
	
	void OnHighDisSectionActivated(NoLine inLine, float inPercent)
	{
	}
}
