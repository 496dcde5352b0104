/*
 * Serializable settings for sprite collections: a collider island flag, defaults for new sprites,
 * and a named platform entry that refers to a collection.
 */
using UnityEngine;

[System.Serializable]
public class tk2dSpriteColliderIsland
{
	public bool connected = false;
	
	/// <summary>
	/// Copies only the connected flag; a null src throws a NullReferenceException.
	/// </summary>
	public void CopyFrom(tk2dSpriteColliderIsland src) {
		connected = src.connected;
	}
}

[System.Serializable]
public class tk2dSpriteCollectionDefault
{
	/// <summary>
	/// Defaults are non-additive, anchored lower left, default padding, and no collider.
	/// </summary>
	public bool additive = false;
	
	// default values
	public tk2dSpriteCollectionDefinition.Anchor anchor = tk2dSpriteCollectionDefinition.Anchor.LowerLeft;
	public tk2dSpriteCollectionDefinition.Pad pad = tk2dSpriteCollectionDefinition.Pad.Default;
	public tk2dSpriteCollectionDefinition.ColliderType colliderType = tk2dSpriteCollectionDefinition.ColliderType.ForceNone;
}

[System.Serializable]
public class tk2dSpriteCollectionPlatform
{
    public string name;
    public tk2dSpriteCollection spriteCollection;
}
