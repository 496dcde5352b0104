using UnityEngine;

/// <summary>
/// Marks a pooled object of PoolManager.Instance.GetClass<WorldObject>(); the prefab carries it.
/// </summary>
public class WorldObject : MonoBehaviour
{
}
