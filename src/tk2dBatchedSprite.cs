/*
 * Serializable record of one batched sprite: ids, rotation, name and pixel-perfect flag.
 */
using UnityEngine;

[System.Serializable]
public class tk2dBatchedSprite
{
	public string name;
	public int parentId;
	public int spriteId;
	public Quaternion rotation;
	public bool alwaysPixelPerfect;
}
