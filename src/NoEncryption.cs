/*
 * Stores ints, floats, strings and bools in PlayerPrefs as AES-encrypted Base64 text and reads
 * them back. Typed setters turn the value into text for SaveEncryption, which stores Crypt's
 * output. Typed getters read through LoadEncryption, which decrypts with Decrypt or returns a
 * default for a missing key, then parse the text. Both directions take the AES key from DeriveKey,
 * which builds a key string on first use and caches it for the rest of the process.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class NoEncryption
{
    /// <summary>
    /// Seed strings for DeriveKey, whose first run overwrites all five slots in the order 4, 1, 2,
    /// 3, 0; readonly fixes only the array reference, not its elements.
    /// </summary>
    private static readonly string[] keys = new string[]
                                            { "KEY_PLACEHOLDER_1".ToMD5(), 
                                              "KEY_PLACEHOLDER_2".ToMD5(), 
                                              "KEY_PLACEHOLDER_3".ToMD5(), 
                                              "KEY_PLACEHOLDER_4".ToMD5(), 
                                              "KEY_PLACEHOLDER_5".ToMD5() };
                                              

    /// <summary>
    /// Null until DeriveKey first runs; afterwards it is the string that every Crypt and Decrypt
    /// call hashes into the AES key.
    /// </summary>
    private static string privateKey = null;

    public static void SaveEncryption(string key, string type, string value)
    {
        PlayerPrefs.SetString(key, Crypt(value));
    }

    private static string LoadEncryption(string key, string defaultValue)
    {
        // A missing key returns defaultValue without decrypting; stored text must come from Crypt
        // with the same key string, otherwise Base64 decoding or decryption throws.
        return PlayerPrefs.HasKey(key) ? Decrypt(PlayerPrefs.GetString(key)) : defaultValue;
    }

    // AES with the derived key; the random vector is kept in front of the encrypted bytes.
    private static string Crypt(string value)
    {
        using(Aes aes = Aes.Create())
        {
            // SHA-256 turns a key string of any length into exactly 32 bytes, so AES runs with a
            // 256-bit key.
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(DeriveKey()));
            // aes.IV is the random vector Aes.Create generated for this instance, so saving the
            // same value twice stores different text.
            byte[] encrypted = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
            // The saved layout is vector, then ciphertext: for the text True (4 bytes), PKCS7
            // padding gives 16 ciphertext bytes, 32 bytes in all, which is 44 Base64 characters.
            byte[] saved = new byte[aes.IV.Length + encrypted.Length];
            aes.IV.CopyTo(saved, 0);
            encrypted.CopyTo(saved, aes.IV.Length);
            return Convert.ToBase64String(saved);
        }
    }

    private static string Decrypt(string saved)
    {
        using(Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(DeriveKey()));
            byte[] bytes = Convert.FromBase64String(saved);
            // The first 16 bytes, AES's block size, are read back as the vector and the rest as
            // ciphertext; fewer than 16 decoded bytes make the span constructor throw.
            return Encoding.UTF8.GetString(aes.DecryptCbc(new ReadOnlySpan<byte>(bytes, 16, bytes.Length - 16), new ReadOnlySpan<byte>(bytes, 0, 16)));
        }
    }

    private static string DeriveKey()
    {
        // The chain runs once per process; later calls return the cached string.
        if(privateKey == null)
        {
            InternalEncryption.ENString mHardCodedString = new InternalEncryption.ENString(keys[0]);
            InternalEncryption.ENString mHardCodedString2 = new InternalEncryption.ENString(keys[0]);
            InternalEncryption.ENString mHardCodedString3 = new InternalEncryption.ENString(keys[0]);
            InternalEncryption.ENString mHardCodedString4 = new InternalEncryption.ENString(keys[0]);
            InternalEncryption.ENString mHardCodedString5 = new InternalEncryption.ENString(keys[0]);
            InternalEncryption.ENString mHardCodedString6 = new InternalEncryption.ENString(keys[0]);
            InternalEncryption.ENString mHardCodedString7 = new InternalEncryption.ENString(keys[0]);
            InternalEncryption.ENString mHardCodedString8 = new InternalEncryption.ENString(keys[0]);
            InternalEncryption.ENString mHardCodedString9 = new InternalEncryption.ENString(keys[0]);

            InternalEncryption.mRijndael(ref mHardCodedString2, "SALT_PLACEHOLDER_1", ref mHardCodedString);
            InternalEncryption.mHText(ref mHardCodedString3, "SALT_PLACEHOLDER_2", ref mHardCodedString2);
            InternalEncryption.tHash(ref mHardCodedString4, ref mHardCodedString3, new System.Security.Cryptography.MD5CryptoServiceProvider());
            InternalEncryption.DeKryption(ref mHardCodedString, ref mHardCodedString2);
            keys[4] = mHardCodedString2.ToString();

            InternalEncryption.HexCryption(ref mHardCodedString5, "HEX_KEY_PLACEHOLDER_1", ref mHardCodedString);
            InternalEncryption.Crypted32(ref mHardCodedString6, ref mHardCodedString5);
            InternalEncryption.LockTicketProperties(new System.Security.Cryptography.RijndaelManaged(), ref mHardCodedString7, ref mHardCodedString6);
            InternalEncryption.Public0Encryption(ref mHardCodedString, ref mHardCodedString6);
            keys[1] = mHardCodedString6.ToString();

            InternalEncryption.kRijndael(ref mHardCodedString5, "SALT_PLACEHOLDER_3", ref mHardCodedString);
            InternalEncryption.Checker24bit(ref mHardCodedString6, ref mHardCodedString5);
            InternalEncryption.SplitAndEncrypt(new System.Security.Cryptography.RijndaelManaged(), ref mHardCodedString7, ref mHardCodedString6);
            InternalEncryption.Keyz(ref mHardCodedString, ref mHardCodedString6);
            keys[2] = mHardCodedString6.ToString();

            InternalEncryption.pRijndael(ref mHardCodedString5, "SALT_PLACEHOLDER_4",ref mHardCodedString);
            InternalEncryption.masterDecryption(ref mHardCodedString6, ref mHardCodedString5);
            InternalEncryption.GiveNewTickets(ref mHardCodedString7, new System.Security.Cryptography.RijndaelManaged(), ref mHardCodedString6);
            InternalEncryption.Keyz(ref mHardCodedString, ref mHardCodedString6);
            keys[3] = mHardCodedString6.ToString();

            InternalEncryption.HexCryption(ref mHardCodedString5, "HEX_KEY_PLACEHOLDER_2", ref mHardCodedString);
            InternalEncryption.Crypted32(ref mHardCodedString6, ref mHardCodedString5);
            InternalEncryption.LockTicketProperties(new System.Security.Cryptography.RijndaelManaged(), ref mHardCodedString7, ref mHardCodedString6);
            InternalEncryption.iHash(ref mHardCodedString9, ref mHardCodedString8, new System.Security.Cryptography.MD5CryptoServiceProvider());
            InternalEncryption.Keyz(ref mHardCodedString, ref mHardCodedString6);
            keys[0] = mHardCodedString6.ToString();
            

            // Only the final keys[0] becomes the key; this method does not read the other slots
            // again after writing them.
            privateKey = keys[0];
        }

        return privateKey;
    }

    public static void SetInt(string key, int value)
    {
        SaveEncryption(key, "Int", value.ToString());
    }

    public static void SetFloat(string key, float value)
    {
        // float.ToString here and float.Parse in GetFloat both use the current culture's number
        // format.
        SaveEncryption(key, "Float", value.ToString());
    }
    public static void SetString(string key, string value)
    {
        SaveEncryption(key, "String", value);
    }

    public static void SetBool(string key, bool value)
    {
        // bool.ToString writes True or False, and bool.Parse in GetBool accepts both.
        SaveEncryption(key, "Bool", value.ToString());
    }

    public static int GetInt(string key)
    {
        // A missing key parses the default "0" to 0; stored text that is not an integer throws.
        return int.Parse(LoadEncryption(key, "0"));
    }

    public static float GetFloat(string key)
    {
        return float.Parse(LoadEncryption(key, "0"));
    }

    public static string GetString(string key)
    {
        return LoadEncryption(key, string.Empty);
    }

    public static bool GetBool(string key)
    {
        // A missing key yields false through bool.FalseString.
        return bool.Parse(LoadEncryption(key, bool.FalseString));
    }

    public static void DeleteKey(string key)
    {
        // Removes the entry outright, so the getters return their defaults for this key
        // afterwards.
        PlayerPrefs.DeleteKey(key);
    }
}
