using UnityEngine;

[AddComponentMenu("Prisavio/Line/NoLinePointMover")]
[RequireComponent(typeof(NoLinePoint))]
public class NoLinePointMover : MonoBehaviour
{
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

    void Awake()
    {
        mLinePoint = GetComponent<NoLinePoint>();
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
