/*
 * Defines a fixed set of string constants that identify seventeen achievements and one
 * leaderboard. Because C# const values are copied into the code that reads them, changing a value
 * here needs a rebuild of that code.
 */
namespace VALRETIX {

    /// <summary>
    /// Being static, the class cannot be instantiated, and its constants are read as GPGSIDs.name.
    /// </summary>
    public static class GPGSIDs
    {
        /// <summary>
        /// Each value is its field name in upper case, with ID_ inserted after the prefix. For
        /// example, achievement_50_games becomes ACHIEVEMENT_ID_50_GAMES.
        /// </summary>
        public const string achievement_1000_games = "ACHIEVEMENT_ID_1000_GAMES";
        public const string achievement_1000_knots = "ACHIEVEMENT_ID_1000_KNOTS";
        public const string achievement_100_games = "ACHIEVEMENT_ID_100_GAMES";
        public const string achievement_100_seconds = "ACHIEVEMENT_ID_100_SECONDS";
        public const string achievement_10000_knots = "ACHIEVEMENT_ID_10000_KNOTS";
        public const string achievement_1000_seconds = "ACHIEVEMENT_ID_1000_SECONDS";
        public const string achievement_100000_knots = "ACHIEVEMENT_ID_100000_KNOTS";
        public const string achievement_200_seconds = "ACHIEVEMENT_ID_200_SECONDS";
        public const string achievement_25_seconds = "ACHIEVEMENT_ID_25_SECONDS";
        public const string achievement_300_seconds = "ACHIEVEMENT_ID_300_SECONDS";
        public const string achievement_500_games = "ACHIEVEMENT_ID_500_GAMES";
        public const string achievement_500_knots = "ACHIEVEMENT_ID_500_KNOTS";
        public const string achievement_500_seconds = "ACHIEVEMENT_ID_500_SECONDS";
        public const string achievement_50_games = "ACHIEVEMENT_ID_50_GAMES";
        public const string achievement_50_seconds = "ACHIEVEMENT_ID_50_SECONDS";
        public const string achievement_50000_knots = "ACHIEVEMENT_ID_50000_KNOTS";
        public const string achievement_75_seconds = "ACHIEVEMENT_ID_75_SECONDS";
        /// <summary>
        /// This is the only leaderboard identifier here, and it follows the same naming pattern as
        /// the achievements.
        /// </summary>
        public const string leaderboard_best_score = "LEADERBOARD_ID_BEST_SCORE";
    }
}
