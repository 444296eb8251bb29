/// <summary>
/// The Play Games resource ids for this game; the same ids UI's leaderboard buttons open.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_highest_payout = "LEADERBOARD_PAYOUT_ID_PLACEHOLDER";
    public const string leaderboard_most_credits = "LEADERBOARD_CREDITS_ID_PLACEHOLDER";
    public const string leaderboard_biggest_delinquent = "LEADERBOARD_GAMESPLAYED_ID_PLACEHOLDER";
}
