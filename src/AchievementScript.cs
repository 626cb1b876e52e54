/// <summary>
/// Coins paid when each game's achievement is reached, in the carousel's order of games.
/// </summary>
public static class AchievementScript
{
    public static int[] AchiRewards = {1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000, 1000};
}
