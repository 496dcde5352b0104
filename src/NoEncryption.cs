using System;
using UnityEngine;

public class NoEncryption
{
    private static readonly string[] keys = new string[]
                                            { "KEY_PLACEHOLDER_1".ToMD5(), 
                                              "KEY_PLACEHOLDER_2".ToMD5(), 
                                              "KEY_PLACEHOLDER_3".ToMD5(), 
                                              "KEY_PLACEHOLDER_4".ToMD5(), 
                                              "KEY_PLACEHOLDER_5".ToMD5() };
                                              

    private static string privateKey = null;

    public static void SaveEncryption(string key, string type, string value)
    {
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
            

            privateKey = keys[0];
        }
    }

    public static void SetInt(string key, int value)
    {
        SaveEncryption(key, "Int", value.ToString());
    }

    public static void SetFloat(string key, float value)
    {
        SaveEncryption(key, "Float", value.ToString());
    }
    public static void SetString(string key, string value)
    {
        SaveEncryption(key, "String", value);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }
}
