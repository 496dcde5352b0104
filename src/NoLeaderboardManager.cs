/// <summary>
/// Reports an entry's score and board through NoGameCenter's instance.
/// </summary>
public class NoLeaderboardManager
{
    public static void Submit(NoLeaderboardEntry inEntry)
    {
        NoGameCenter.sInstance.ReportScore(inEntry.mScore, inEntry.mBoard);
    }
}
