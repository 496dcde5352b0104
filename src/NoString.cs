/*
 * Reverse flips an int's decimal digits and keeps its sign, e.g. -120 gives -21, since trailing
 * zeros become leading ones; ToMD5 returns the lower-case hex MD5 of the string's UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;

public static class NoString
{
    public static int Reverse(int inInt)
    {
        int lSign = inInt < 0 ? -1 : 1;
        int lValue = inInt * lSign;
        int lReverse = 0;

        while(lValue > 0)
        {
            lReverse = lReverse * 10 + lValue % 10;
            lValue /= 10;
        }

        return lReverse * lSign;
    }

    public static string ToMD5(this string inString)
    {
        StringBuilder lBuilder = new StringBuilder();

        foreach(byte lByte in MD5.HashData(Encoding.UTF8.GetBytes(inString)))
            lBuilder.Append(lByte.ToString("x2"));

        return lBuilder.ToString();
    }
}
