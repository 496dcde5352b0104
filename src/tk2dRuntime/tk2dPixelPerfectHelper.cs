/*
 * Declares serializable 2D Toolkit data: a camera resolution override with scale, auto-scale and
 * fit modes, font character and kerning entries, and a sprite collection size pair. It also
 * declares a camera helper component whose Awake calls the virtual Setup, which does nothing here;
 * an override in a subclass runs its code when the component wakes.
 */
using System;
using UnityEngine;

[Serializable]
public class tk2dCameraResolutionOverride
{
    public string name = "1920x1080";
    public int width = 1920;
    public int height = 1080;
    public float scale = 1.0f;

    public enum AutoScaleMode
    {
        None,
        FitWidth,
        FitHeight,
        FitVisible,
        StretchToFit
    };
    public AutoScaleMode autoScaleMode;

    public enum FitMode
    {
        Constant,
        Center
    }
    public FitMode fitMode;
}

[Serializable]
public class tk2dFontChar
{
    public bool flipped = false;
    public float advance;

    public tk2dFontChar()
    {
    }
}

[Serializable] 
public class tk2dFontKerning
{
	public int c0;
	public int c1;
	public float amount;
}

namespace tk2dRuntime
{
    public class SpriteCollectionSize
    {
        public float orthoSize;
        public float targetHeight;
		
		/// <summary>
		/// The constructor is private, so only code inside SpriteCollectionSize can create an
		/// instance.
		/// </summary>
		SpriteCollectionSize(float orthoSize, float targetHeight) { this.orthoSize = orthoSize; this.targetHeight = targetHeight; }
	}
}

// Helper that finds the correct size for the camera,
// for exact pixel perfect display.
[AddComponentMenu("2D Toolkit/Extra/tk2dPixelPerfectHelper")]
public class tk2dPixelPerfectHelper : MonoBehaviour
{
    static tk2dPixelPerfectHelper _inst = null;

    /// <summary>
    /// NonSerialized keeps cam, scaleD and scaleK out of saved data, so on load they return to
    /// their initial values of null, 1 and 1.
    /// </summary>
    [System.NonSerialized]
    public Camera cam = null;
    public int collectionTargetHeight = 640;
    public float collectionOrthoSize = 40.0f;
    public float targetResolutionHeight = 800;
    [System.NonSerialized]
    public float scaleD = 1.0f;
    [System.NonSerialized]
    public float scaleK = 1.0f;

    private void Awake()
    {
        Setup();
    }

    public virtual void Setup() { }
}
