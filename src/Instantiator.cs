using UnityEngine;

/// <summary>
/// Holds the prefabs the set pieces instantiate; the scene holds one with them set.
/// </summary>
public class Instantiator : MonoBehaviour
{
	public static Instantiator Instance;

	public GameObject mWaterVFX;
	public GameObject mBoostPad;

	private void Awake()
	{
		Instance = this;
	}
}
