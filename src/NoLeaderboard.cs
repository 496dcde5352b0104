/// <summary>
/// Holds the user that NoLeaderboardEntry.Create stamps on new entries; Reset clears it.
/// </summary>
public class NoLeaderboard
{
    public static string sUser;

    public static void SetUser(string inUser)
    {
        sUser = inUser;
    }

    public static void Reset()
    {
        sUser = null;
    }
}
