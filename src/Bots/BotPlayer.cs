using ExitGames.Client.Photon;

namespace Bots
{
    /// <summary>
    /// A local bot that stands where a PhotonPlayer would: an ID, a nick name and custom properties
    /// (the same keys as a player's, plus the Bot_* ones). Listed by BotManager.
    /// </summary>
    public class BotPlayer
    {
        public BotPlayer(int id, string nickName)
        {
            ID = id;
            NickName = nickName;
        }

        public int ID { get; private set; }

        public string NickName { get; set; }

        public Hashtable CustomProperties { get; private set; } = new Hashtable();

        /// <summary>
        /// Merges the given properties into CustomProperties at once (no network round trip), so a
        /// value is readable in the same frame. The other two arguments are taken in PUN's form and ignored.
        /// </summary>
        public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
        {
            if (propertiesToSet == null) return;
            foreach (var entry in propertiesToSet)
            {
                CustomProperties[entry.Key] = entry.Value;
            }
        }
    }
}
