/*
 * Parses doubles with the invariant culture, so the decimal point is always '.'.
 */
using System.Globalization;

public class Util
{
    public static double ParseDouble(string inString)
    {
        return double.Parse(inString, CultureInfo.InvariantCulture);
    }
}
