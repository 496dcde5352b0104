using UnityEngine;

/// <summary>
/// The scene's shared triggers by index; index 0 is the local player's car trigger, which the
/// pickups listen on. The scene holds one with them set.
/// </summary>
public class TriggerManager : MonoBehaviour
{
	public static TriggerManager Instance;

	public NoCollisionEvent[] mTriggers;

	private void Awake()
	{
		Instance = this;
	}

	public NoCollisionEvent GetIndex(int inIndex)
	{
		return mTriggers[inIndex];
	}
}
