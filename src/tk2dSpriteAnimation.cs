/*
 * Component holding the array of animation clips that sprites can play.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/Backend/tk2dSpriteAnimation")]
public class tk2dSpriteAnimation : MonoBehaviour 
{
	public tk2dSpriteAnimationClip[] clips;
}
