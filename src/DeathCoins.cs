/*
 * Declares the coin count, spawn radius, explosion force and torque ranges, and a coin array for a
 * death handler that takes a velocity.
 */
using UnityEngine;

public class DeathCoins : MonoBehaviour
{
	private const int kCount		= 8;
	private const float kRadius		= 0.5f;
	
	private const float kExplosionForceMin = 200.0f;
	private const float kExplosionForceMax = 500.0f;
	private const float kExplosionRadius	= 10.0f;
	
	const float	kMinTorque = 10.0f;
	const float	kMaxTorque = 30.0f;
	
	
	GameObject[]					mCoins;
	
	void Awake()
	{
	}
	
	void OnPlayerDeath(Vector3 inVel)
	{
	}
}
