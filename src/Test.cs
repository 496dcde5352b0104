/*
 * A MonoBehaviour whose Start, OnDrawGizmos and Update do nothing.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	private void Start()
	{
	}
	
	private void OnDrawGizmos()
	{
	}
	
	private void Update()
	{
	}
}
