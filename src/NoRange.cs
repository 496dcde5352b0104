/*
 * Keeps a value between a min and a max. Setting either bound moves the value to the new midpoint,
 * while setting the value clamps it into the bounds.
 */
using System;
using UnityEngine;

[Serializable]
public class NoRange
{
    [SerializeField] float mMin;
    [SerializeField] float mMax;
    [SerializeField] float mValue;

    public NoRange()
    {
    }

    public NoRange(float inMin, float inMax)
    {
        mMin = inMin;
        mMax = inMax;

        // Starts at the midpoint: a range of 2 to 10 gives 6.
        mValue = inMin + (inMax - inMin) * .5f;
    }

    #region Properties

    public float min 
    { 
        set 
        { 
            mMin = value;
            mValue = mMin + (mMax - mMin) * .5f;
        } 
    }

    public float max
    {
        set
        {
            mMax = value;
            mValue = mMin + (mMax - mMin) * .5f;
        } 
    }

    public float value 
    {
        set
        {
            mValue = Mathf.Clamp(value, mMin, mMax);
        } 
    }

    #endregion
}
