/*
 * Once in Start, stretches the sliced sprite on its object to the screen-space camera's pixel
 * width, height or both, and leaves an unflagged dimension unchanged.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Gui/NoScreenSpaceSlicedSprite")]
[RequireComponent(typeof(tk2dSlicedSprite))]
public class NoScreenSpaceSlicedSprite : MonoBehaviour
{
    #region Public Variables

    public bool mIsXScreen = false;
    public bool mIsYScreen = false;

    #endregion

    #region MonoBehavior Methods

    private void Start()
    {
        // NoScreenSpaceCamera.sInstance must already be set when Start runs, since SizeSprite
        // reads its camera without a check.
        SizeSprite(NoScreenSpaceCamera.sInstance);
    }

    #endregion

    #region Supporting Methods

    private void SizeSprite(NoScreenSpaceCamera inCamera)
    {
        tk2dSlicedSprite tSlicedSprite = GetComponent<tk2dSlicedSprite>();

        if (mIsXScreen)
        {
            // With mIsXScreen set and a camera 1136 pixels wide, dimensions (200, 64) become
            // (1136, 64).
            tSlicedSprite.dimensions = new Vector2(inCamera.camera.pixelWidth, tSlicedSprite.dimensions.y);
        }

        if (mIsYScreen)
        {
            tSlicedSprite.dimensions = new Vector2(tSlicedSprite.dimensions.x, inCamera.camera.pixelHeight);
        }
    }

    #endregion
}
