/*
 * Parses an integer with the invariant culture, reports success through the out flag, and returns
 * 0 when parsing fails.
 */
using System.Globalization;
using UnityEngine;

public class NoXML
{
    public NoXML()
    {

    }

    public static int ToInt(string inString, out bool outIsSuccess)
    {
        int lInt;
        outIsSuccess = int.TryParse(inString, NumberStyles.Integer, CultureInfo.InvariantCulture, out lInt);
        return lInt;
    }
}
