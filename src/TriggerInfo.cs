/*
 * Tags a trigger object with a kind; kJump is the only kind.
 */
using UnityEngine;

public class TriggerInfo : MonoBehaviour 
{
	public enum Type
	{
		kJump
	};

	public Type mType;
}
