/*
 * On Awake becomes sInstance and builds mDefaultInfo from the color and radius set on it, so later
 * changes to those fields leave the info as it was built.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Gameplay/NoPickupManager")]
public class NoPickupManager : MonoBehaviour
{
    public static NoPickupManager sInstance;

    public Color mDefaultColor;
    public float mDefaultRadius;

    public NoPickupInfo mDefaultInfo;

    void Awake()
    {
        sInstance = this;
        mDefaultInfo = new NoPickupInfo(mDefaultColor, mDefaultRadius);
    }
}
