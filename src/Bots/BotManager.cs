using System.Collections.Generic;

namespace Bots
{
    /// <summary>Lists of currently active bot players in this game.
    /// This class is a helper for an overview of bots. All public variables are static.</summary>
    public static class BotManager
    {

        /// <summary>A list of current bots, wrapped in an extra property to avoid modifications.</summary>
        public static BotPlayer[] playerList { get { return _mPlayerListCopy; } }

        /// <summary>Finds a player by ID and returns it or null.</summary>
        public static BotPlayer GetPlayerWithID(int id)
        {
            // This searches the current snapshot and returns null for an unknown ID.
            for (int i = 0; i < playerList.Length; i++)
            {
                if (playerList[i].ID == id)
                {
                    return playerList[i];
                }
            }

            return null;
        }

        public static void AddBot(BotPlayer player)
        {
            // There is no duplicate check, so adding the same bot twice lists it twice.
            _mActors.Add(player);
            RebuildPlayerListCopies();
        }

        public static void RemoveBot(int ID)
        {
            // An unknown ID passes null to Remove, which removes nothing. Only the first matching
            // entry is removed.
            _mActors.Remove(GetPlayerWithID(ID));
            RebuildPlayerListCopies();
        }

        public static void RemoveAllBots()
        {
            _mActors.Clear();
            RebuildPlayerListCopies();
        }



        /// <summary>
        /// A new array is built on every change, so arrays handed out earlier keep their old
        /// contents.
        /// </summary>
        private static void RebuildPlayerListCopies()
        {
            _mPlayerListCopy = new BotPlayer[_mActors.Count];
            _mActors.CopyTo(_mPlayerListCopy, 0);

            List<BotPlayer> otherP = new List<BotPlayer>();
            for (int i = 0; i < _mPlayerListCopy.Length; i++)
            {
                BotPlayer player = _mPlayerListCopy[i];
                otherP.Add(player);
            }
            // This holds the same bots in the same order as the main copy.
            _mOtherPlayerListCopy = otherP.ToArray();
        }

        /// <summary>
        /// It starts empty, so playerList is never null.
        /// </summary>
        private static BotPlayer[] _mPlayerListCopy = new BotPlayer[0];

        private static BotPlayer[] _mOtherPlayerListCopy = new BotPlayer[0];

        /// <summary>Internal list of players. Use GetPlayerWithID(id) to access.</summary>
        private static List<BotPlayer> _mActors = new List<BotPlayer>();
    }
}
