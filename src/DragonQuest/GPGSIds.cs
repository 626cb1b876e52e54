/*
 * Holds the identifier strings for ten achievements and one leaderboard as compile-time constants,
 * grouped in a static class under the DragonQuest namespace.
 */
namespace DragonQuest {
  public static class GPGSIds {
    public const string achievement_color_the_jewel = "YOUR_ACHIEVEMENT_ID_COLOR_THE_JEWEL";  // <GPGSID>
    public const string achievement_find_the_jewel = "YOUR_ACHIEVEMENT_ID_FIND_THE_JEWEL";  // <GPGSID>
    public const string achievement_match_the_jewel = "YOUR_ACHIEVEMENT_ID_MATCH_THE_JEWEL";  // <GPGSID>
    public const string achievement_break_the_jewel = "YOUR_ACHIEVEMENT_ID_BREAK_THE_JEWEL";  // <GPGSID>
    public const string achievement_weigh_the_jewel = "YOUR_ACHIEVEMENT_ID_WEIGH_THE_JEWEL";  // <GPGSID>
    public const string achievement_throw_the_jewel = "YOUR_ACHIEVEMENT_ID_THROW_THE_JEWEL";  // <GPGSID>
    public const string achievement_dont_blast_the_jewel = "YOUR_ACHIEVEMENT_ID_DONT_BLAST_THE_JEWEL";  // <GPGSID>
    public const string achievement_collect_the_jewel = "YOUR_ACHIEVEMENT_ID_COLLECT_THE_JEWEL";  // <GPGSID>
    public const string achievement_count_the_jewel = "YOUR_ACHIEVEMENT_ID_COUNT_THE_JEWEL";  // <GPGSID>
    /// <summary>
    /// The only leaderboard entry. Every other constant here names an achievement, and each
    /// achievement name matches one of the TITLE_ strings in GlobalConstants.
    /// </summary>
    public const string leaderboard_dragon_jewel_quest_leaderboard = "YOUR_LEADERBOARD_ID";  // <GPGSID>
    public const string achievement_smash_the_jewel = "YOUR_ACHIEVEMENT_ID_SMASH_THE_JEWEL";  // <GPGSID>
  }
}
