/// <summary>
/// Integer clamp, float-to-int truncation and linear interpolation; Clamp takes the bounds first,
/// and the cast truncates toward zero, so -1.7 gives -1.
/// </summary>
public class NoMath
{
    public static int Clamp(int inMin, int inMax, int inValue)
    {
        if(inValue < inMin)
            return inMin;

        if(inValue > inMax)
            return inMax;

        return inValue;
    }

    public static int FloatToInt(float inFloat)
    {
        return (int)inFloat;
    }

    public static float Tween(float inStart, float inEnd, float inT)
    {
        return inStart + (inEnd - inStart) * inT;
    }
}
