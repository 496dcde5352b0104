using System.Collections.Generic;

public class NoActiveStats
{
    // Keys of the stats that save themselves, with whether each is encrypted.
    private static Dictionary<string, bool> sStatSaves = new Dictionary<string, bool>();

    public static void AddStatSave(string inKey, bool inIsEncrypted)
    {
        sStatSaves[inKey] = inIsEncrypted;
    }

    public static void RemoveStatSave(string inKey)
    {
        sStatSaves.Remove(inKey);
    }
}
