/*
 * Holds a warble's width and height ranges and its base height. Reset destroys the left and right
 * spline objects, sets mCurrentX to 0 and calls CreateWarble.
 */
using System;
using UnityEngine;

[Serializable]
public class NoWarble
{
    float mCurrentX;
    float mBaseHeight;
    NoLine mLine;
    NoRange mWidthRange;
    NoRange mHeightRange;
    NoSpline mLeftSpline;
    NoSpline mRightSpline;

    public NoWarble(NoRange inWidth, NoRange inHeight, float inBaseHeight)
    {
        mWidthRange = inWidth;
        mHeightRange = inHeight;
        mBaseHeight = inBaseHeight;
    }

    #region Properties

    public float baseHeight { set { mBaseHeight = value; } }
    public NoRange widthRange { set { mWidthRange = value; } }
    public NoRange heightRange { set { mHeightRange = value; } }

    #endregion

    private void CreateWarble()
    {
    }

    public void Reset()
    {
        // Unity destroys the objects at the end of the frame, and a destroyed spline then compares
        // equal to null.
        if (mLeftSpline != null)
            GameObject.Destroy(mLeftSpline.gameObject);
        if (mRightSpline != null)
            GameObject.Destroy(mRightSpline.gameObject);
        mCurrentX = 0;

        CreateWarble();
    }
}
