/*
 * Each step reads the text of one ENString and replaces the output reference with a new ENString,
 * so steps chain by passing one step's output as the next step's input. Bytes and Hex set the
 * encoding at every boundary: text goes in as UTF-8 and bytes come out as lower-case hex or
 * base64. The Rijndael and Encrypt helpers key AES, or the given algorithm, with the SHA-256 of a
 * text and take the vector from its MD5, so equal inputs give equal output.
 */
using System;
using System.Security.Cryptography;
using System.Text;

// The steps NoEncryption chains to derive its key from the placeholders: each writes its first
// ENString from its last one, the same way every run.
public class InternalEncryption
{
    /// <summary>
    /// Wraps one step's text; ToString gives it back as stored, and nothing can change it
    /// afterwards, only replace the reference.
    /// </summary>
    public class ENString
    {
        private string mString;

        public ENString(string inString)
        {
            mString = inString;
        }

        public override string ToString()
        {
            return mString;
        }
    }

    #region Steps

    /// <summary>
    /// Every step computes from inString before it assigns outString, so the same variable may be
    /// passed as both.
    /// </summary>
    public static void mRijndael(ref ENString outString, string inSalt, ref ENString inString)
    {
        outString = new ENString(Convert.ToBase64String(Rijndael(inString.ToString(), inSalt, CipherMode.CBC)));
    }

    public static void mHText(ref ENString outString, string inSalt, ref ENString inString)
    {
        // HMAC-SHA256 keyed by the salt's bytes, giving 64 hex characters.
        outString = new ENString(Hex(HMACSHA256.HashData(Bytes(inSalt), Bytes(inString.ToString()))));
    }

    /// <summary>
    /// The hex length follows the algorithm's hash size, e.g. 40 characters for SHA-1.
    /// </summary>
    public static void tHash(ref ENString outString, ref ENString inString, HashAlgorithm inHash)
    {
        outString = new ENString(Hex(inHash.ComputeHash(Bytes(inString.ToString()))));
    }

    public static void DeKryption(ref ENString outString, ref ENString inString)
    {
        // Takes off the base64 of a Rijndael step.
        outString = new ENString(Hex(Convert.FromBase64String(inString.ToString())));
    }

    public static void HexCryption(ref ENString outString, string inHexKey, ref ENString inString)
    {
        // The key is the UTF-8 bytes of the key text itself, not decoded hex; e.g. text "abc" with
        // key "12" gives 0x61^0x31, 0x62^0x32, 0x63^0x31, written as "505052".
        byte[] lBytes = Bytes(inString.ToString());
        byte[] lKey = Bytes(inHexKey);

        // The key repeats over the text; it must not be empty when the text is not, since i % 0
        // throws.
        for(int i = 0; i < lBytes.Length; i++)
            lBytes[i] ^= lKey[i % lKey.Length];

        outString = new ENString(Hex(lBytes));
    }

    public static void Crypted32(ref ENString outString, ref ENString inString)
    {
        // Keeps the first 32 of the 64 hex characters, that is, the first 16 hash bytes.
        outString = new ENString(Hex(SHA256.HashData(Bytes(inString.ToString()))).Substring(0, 32));
    }

    public static void LockTicketProperties(SymmetricAlgorithm inAlgorithm, ref ENString outString, ref ENString inString)
    {
        // The text is encrypted with a key and vector derived from the same text.
        outString = new ENString(Convert.ToBase64String(Encrypt(inAlgorithm, inString.ToString(), inString.ToString())));
    }

    public static void Public0Encryption(ref ENString outString, ref ENString inString)
    {
        // Rijndael with the public all-zero key and vector.
        using(Aes lAes = Aes.Create())
        {
            lAes.Key = new byte[32];
            outString = new ENString(Hex(lAes.EncryptCbc(Bytes(inString.ToString()), new byte[16])));
        }
    }

    public static void kRijndael(ref ENString outString, string inSalt, ref ENString inString)
    {
        outString = new ENString(Convert.ToBase64String(Rijndael(inString.ToString(), inSalt, CipherMode.ECB)));
    }

    public static void Checker24bit(ref ENString outString, ref ENString inString)
    {
        uint lSum = 0;

        foreach(byte lByte in Bytes(inString.ToString()))
            lSum = (lSum * 31 + lByte) & 0xFFFFFF;

        outString = new ENString(lSum.ToString("x6"));
    }

    public static void SplitAndEncrypt(SymmetricAlgorithm inAlgorithm, ref ENString outString, ref ENString inString)
    {
        string lString = inString.ToString();
        // With an odd length the second half gets the extra character, e.g. "abcde" splits into
        // "ab" and "cde"; each half is then keyed by the other.
        string lFirst = lString.Substring(0, lString.Length / 2);
        string lSecond = lString.Substring(lString.Length / 2);

        outString = new ENString(Convert.ToBase64String(Encrypt(inAlgorithm, lFirst, lSecond)) + Convert.ToBase64String(Encrypt(inAlgorithm, lSecond, lFirst)));
    }

    public static void Keyz(ref ENString outString, ref ENString inString)
    {
        outString = new ENString(Hex(SHA256.HashData(Bytes(inString.ToString()))));
    }

    public static void pRijndael(ref ENString outString, string inSalt, ref ENString inString)
    {
        outString = new ENString(Convert.ToBase64String(Rijndael(inString.ToString(), inSalt, CipherMode.CFB)));
    }

    public static void masterDecryption(ref ENString outString, ref ENString inString)
    {
        // A Rijndael decryption pass over the blocks of the previous step, keyed by its text.
        using(Aes lAes = Aes.Create())
        {
            lAes.Key = SHA256.HashData(Bytes(inString.ToString()));
            outString = new ENString(Hex(lAes.DecryptEcb(Convert.FromBase64String(inString.ToString()), PaddingMode.None)));
        }
    }

    public static void GiveNewTickets(ref ENString outString, SymmetricAlgorithm inAlgorithm, ref ENString inString)
    {
        // The key is the 32-character MD5 hex of the text, and the result is hex rather than
        // base64.
        outString = new ENString(Hex(Encrypt(inAlgorithm, inString.ToString(), Hex(MD5.HashData(Bytes(inString.ToString()))))));
    }

    public static void iHash(ref ENString outString, ref ENString inString, HashAlgorithm inHash)
    {
        // Hashes the hash once more.
        outString = new ENString(Hex(inHash.ComputeHash(inHash.ComputeHash(Bytes(inString.ToString())))));
    }

    #endregion

    #region Helper

    private static byte[] Bytes(string inString)
    {
        return Encoding.UTF8.GetBytes(inString);
    }

    private static string Hex(byte[] inBytes)
    {
        return Convert.ToHexString(inBytes).ToLowerInvariant();
    }

    // Rijndael (AES) with the key and vector taken from the salt, so the same text and salt always give the same bytes.
    private static byte[] Rijndael(string inString, string inSalt, CipherMode inMode)
    {
        using(Aes lAes = Aes.Create())
        {
            // SHA-256 gives 32 bytes, so this is AES-256; MD5 gives 16 bytes, one block, used as
            // the vector by CBC and CFB and ignored by ECB.
            lAes.Key = SHA256.HashData(Bytes(inSalt));
            byte[] lIV = MD5.HashData(Bytes(inSalt));

            if(inMode == CipherMode.ECB)
                return lAes.EncryptEcb(Bytes(inString), PaddingMode.PKCS7);

            if(inMode == CipherMode.CFB)
                return lAes.EncryptCfb(Bytes(inString), lIV, PaddingMode.PKCS7, 128);

            return lAes.EncryptCbc(Bytes(inString), lIV);
        }
    }

    // Encrypts with the given algorithm, its key and vector taken from the key text.
    private static byte[] Encrypt(SymmetricAlgorithm inAlgorithm, string inString, string inKey)
    {
        // Sets the caller's algorithm key and vector, which stay set after the call; the algorithm
        // must accept a 32-byte key and a 16-byte vector.
        inAlgorithm.Key = SHA256.HashData(Bytes(inKey));
        inAlgorithm.IV = MD5.HashData(Bytes(inKey));

        using(ICryptoTransform lTransform = inAlgorithm.CreateEncryptor())
        {
            byte[] lBytes = Bytes(inString);
            return lTransform.TransformFinalBlock(lBytes, 0, lBytes.Length);
        }
    }

    #endregion
}
