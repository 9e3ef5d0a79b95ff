namespace Bots
{
    /// <summary>Defines some extension methods to BotPlayer, for easier use of game score values stored in player.CustomProperties.</summary>
    public static class BotScoreExtensions
    {
        /// <summary>Sets a player's score directly. Any int is valid.</summary>
        public static void SetScore(this BotPlayer player, int newScore)
        {
            ExitGames.Client.Photon.Hashtable gameScore = new ExitGames.Client.Photon.Hashtable();
            // The key "score" must match the one GetScore reads.
            gameScore["score"] = newScore;
            player.SetCustomProperties(gameScore, null, false);
        }

        /// <summary>Adds some points to a player's score, starting at 0 points.</summary>
        public static void AddScore(this BotPlayer player, int scoreToAddToCurrent)
        {
            // A missing score counts as 0. For example, 0 + 5 writes 5, then +3 writes 8.
            int current = player.GetScore();
            current = current + scoreToAddToCurrent;

            ExitGames.Client.Photon.Hashtable gameScore = new ExitGames.Client.Photon.Hashtable();
            gameScore["score"] = current;
            player.SetCustomProperties(gameScore, null, false);
        }

        /// <summary>Gets a player's score from the player's custom properties.</summary>
        public static int GetScore(this BotPlayer player)
        {
            object score;
            if (player.CustomProperties.TryGetValue("score", out score))
            {
                // This is an unboxing cast, so a value stored as anything but int throws
                // InvalidCastException.
                return (int)score;
            }
            return 0;
        }
    }

}
