using UnityEngine;

/// <summary>
/// Marks a pooled object of PoolManager.Instance.GetClass<Gas>(); the prefab carries it.
/// </summary>
public class Gas : MonoBehaviour
{
}
