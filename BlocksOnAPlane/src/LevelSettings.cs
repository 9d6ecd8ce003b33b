namespace Blocks_On_A_Plane
{
    /// <summary>
    /// The names of the levels and the fewest moves each puzzle can be solved in.
    /// </summary>
    static class LevelSettings
    {
        /// <summary>
        /// One name for each of the 31 levels, shown as the page title and before the puzzle
        /// number.
        /// </summary>
        public static readonly string[] LevelNames =
        {
            "Meadow", "Harbour", "Orchard", "Canyon", "Glacier", "Lagoon", "Prairie", "Summit",
            "Marsh", "Island", "Forest", "Desert", "Valley", "Tundra", "Reef", "Plateau",
            "Delta", "Fjord", "Savanna", "Volcano", "Bayou", "Steppe", "Atoll", "Gorge",
            "Highland", "Oasis", "Grotto", "Cliffs", "Dunes", "Aurora", "Bonus",
        };

        /// <summary>
        /// For each puzzle (level * 6 + sub-level), the fewest moves that solve it: strafes,
        /// rotations and shots from the avatar's start below the middle column. Every level
        /// repeats the six puzzle designs of level 1: A 6, B 7, C 5, D 11, E 2, F 5.
        /// </summary>
        public static readonly int[] TotalMoves = Repeat(new[] { 6, 7, 5, 11, 2, 5 }, 31);

        static int[] Repeat(int[] moves, int levels)
        {
            int[] totalMoves = new int[moves.Length * levels];

            for (int i = 0; i < totalMoves.Length; i++)
                totalMoves[i] = moves[i % moves.Length];

            return totalMoves;
        }
    }
}
