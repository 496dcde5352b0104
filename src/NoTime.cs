/*
 * Holds a time split into hours, minutes, seconds and three fraction digits, and logs it as
 * hh:mm:ss followed by those digits.
 */
using UnityEngine;

public class NoTime
{
    public int mHours;
    public int mMinutes;
    public int mSeconds;
    public int mTenths;
    public int mHundreths;
    public int mThousanths;

    public NoTime(int inHours, int inMinutes, int inSeconds, int inTenths, int inHundreths, int inThousanths)
    {
        mHours      = inHours;
        mMinutes    = inMinutes;
        mSeconds    = inSeconds; 
        mTenths     = inTenths;
        mHundreths  = inHundreths;
        mThousanths = inThousanths;
    }

    public static void Log(NoTime inTime)
    {
        // Each of the first three fields is padded to two digits: 0 gives "00", 7 gives "07" and
        // 42 stays "42". For example, (1, 5, 30, 2, 5, 0) logs "01:05:30.250".
        string tString =            (inTime.mHours      == 0 ? "00" : inTime.mHours      >= 10 ? "" + inTime.mHours      : "0" + inTime.mHours)      + ":";
        tString +=                  (inTime.mMinutes    == 0 ? "00" : inTime.mMinutes    >= 10 ? "" + inTime.mMinutes    : "0" + inTime.mMinutes)    + ":";
        tString +=                  (inTime.mSeconds    == 0 ? "00" : inTime.mSeconds    >= 10 ? "" + inTime.mSeconds    : "0" + inTime.mSeconds)    + ".";

        // The fraction fields are appended unpadded, so each must be one digit for the result to
        // read as a decimal; a value of 12 adds two characters.
        tString += inTime.mTenths;
        tString += inTime.mHundreths;
        tString += inTime.mThousanths;

        Debug.Log(tString);
    }
}
