// Stand-in for the 2D Toolkit plug-in's runtime types the scripts name (plain stand-in, not its code): text meshes, sliced sprites, collection types.
using System;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string mText = "";
	[SerializeField] string mCommittedText = "";

	public string text { get { return mText; } set { mText = value; } }

	// What the mesh shows: the text as of the last Commit.
	public string committedText { get { return mCommittedText; } }

	public void Commit() { mCommittedText = mText; }
}

public class tk2dSlicedSprite : MonoBehaviour
{
	public Vector2 dimensions;
}

public class tk2dSpriteCollection : MonoBehaviour
{
	public static bool displayedPlatformWarning;
}

[Serializable]
public class tk2dSpriteCollectionDefinition
{
	public enum Anchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum Pad { Default }
	public enum ColliderType { ForceNone }
}

public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dTileMap : MonoBehaviour { }

[Serializable]
public class tk2dSpriteAnimationClip { }
