using UnityEngine;

/// <summary>
/// Marks a pooled object of PoolManager.Instance.GetClass<Coin>(); the prefab carries it.
/// </summary>
public class Coin : MonoBehaviour
{
}
