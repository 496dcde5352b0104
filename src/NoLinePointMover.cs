/*
 * Moves this object along a line in two independent ways. Update advances the required NoLinePoint
 * by mVel line fractions per second and applies the Repeat rule when that fraction leaves 0 to 1.
 * ApplyMovement, when another script calls it, places the transform by distance along mLine, with
 * a speed that eases toward mSpeedAim. Both raise the same two end-of-line events.
 */
using UnityEngine;

[AddComponentMenu("Prisavio/Line/NoLinePointMover")]
[RequireComponent(typeof(NoLinePoint))]
public class NoLinePointMover : MonoBehaviour
{
    /// <summary>
    /// How Update resets a fraction that left the line: kLoop jumps to the opposite end, kHold
    /// keeps it just inside at 0 or 0.99, and kStop clamps it to 0 or 1.
    /// </summary>
    public enum Repeat
    { 
        kLoop = 0,
        kHold,
        kStop
    };

    public delegate void OnMoverAction();
    public delegate void OnMoverFloat(float inFloat);

    public event OnMoverAction HandleEndOfLine;
    public event OnMoverFloat HandleEndOfLineWithOverage;

    public float mVel;
    public NoLinePoint mLinePoint;
    public Repeat mRepeat;
    public float mPosition;
    public float mSpeed;
    public float mSpeedAim;

    // The line is the point's own, so both ways of moving work on the same line.
    public NoLine mLine
    {
        get { return mLinePoint.mLine; }
        set { mLinePoint.mLine = value; }
    }

    void Awake()
    {
        mLinePoint = GetComponent<NoLinePoint>();
    }

    // Moves the transform mPosition units along the line, the speed easing toward its aim.
    public void ApplyMovement()
    {
        // Each call closes deltaTime's share of the gap: at 0.02 seconds, a speed of 0 aiming at
        // 10 becomes 0.2.
        mSpeed = Mathf.Lerp(mSpeed, mSpeedAim, Time.deltaTime);
        mPosition += mSpeed * Time.deltaTime;

        Vector3 direction;
        transform.position = mLine.GetPointAtDistance(mPosition, out direction);

        float overage = mPosition - mLine.GetLength();
        // The events fire on every call while mPosition is at or past the length, since nothing
        // here resets it.
        if(overage >= 0)
        {
            if(HandleEndOfLine != null)
                HandleEndOfLine();

            if(HandleEndOfLineWithOverage != null)
                HandleEndOfLineWithOverage(overage);
        }
    }

    public void Stop()
    {
        mSpeed = 0;
        mSpeedAim = 0;
    }

    void Update()
    {
        mLinePoint.TranslateAlongLine(mVel * Time.deltaTime);

        if(mLinePoint.mPercent < 0 || mLinePoint.mPercent >= 1.0f)
        {
            if(HandleEndOfLine != null)
                HandleEndOfLine();

            if(HandleEndOfLineWithOverage != null)
            {
                // The overage past the end is the fraction minus 1, so 1.03 passes 0.03; before
                // the start, the negative fraction itself is passed.
                HandleEndOfLineWithOverage(
                    mLinePoint.mPercent >= 1.0f ?
                    mLinePoint.mPercent - 1.0f :
                    mLinePoint.mPercent);
            }

            switch(mRepeat)
            {
                case Repeat.kLoop:
                    if(mLinePoint.mPercent < 0)
                        mLinePoint.mPercent = 0.99f;
                    else
                        mLinePoint.mPercent = 0;
                    break;
                case Repeat.kHold:
                    if(mLinePoint.mPercent < 0)
                        mLinePoint.mPercent = 0;
                    else
                        mLinePoint.mPercent = 0.99f;
                    break;
                case Repeat.kStop:
                    if(mLinePoint.mPercent < 0)
                        mLinePoint.mPercent = 0;
                    else
                        mLinePoint.mPercent = 1.0f;
                    break;
            }
        }
    }
}
