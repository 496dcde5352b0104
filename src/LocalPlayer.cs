using UnityEngine;

/// <summary>
/// Marks the local player's car; the scene holds one.
/// </summary>
public class LocalPlayer : MonoBehaviour
{
	public static LocalPlayer Instance;

	private void Awake()
	{
		Instance = this;
	}
}
