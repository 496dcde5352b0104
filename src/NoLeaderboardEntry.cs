/// <summary>
/// One score for a board; Create copies NoLeaderboard.sUser when it runs, so a later SetUser leaves
/// entries already made unchanged.
/// </summary>
public class NoLeaderboardEntry
{
    public string mBoard;
    public int mScore;
    public string mText;
    public string mUser;

    public static NoLeaderboardEntry Create(string inBoard, int inScore, string inText)
    {
        NoLeaderboardEntry lEntry = new NoLeaderboardEntry();
        lEntry.mBoard = inBoard;
        lEntry.mScore = inScore;
        lEntry.mText = inText;
        lEntry.mUser = NoLeaderboard.sUser;
        return lEntry;
    }
}
