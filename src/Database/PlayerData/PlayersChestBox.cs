using eSavca.Loger;
using eSavca.Temporiser;
using eSavca.Utils.Extensions;
using eSavca.Utils.Singletons;
using Factory;
using static Database.ChestBoxDatabase;

namespace Database.PlayerData
{
    /// <summary>
    /// ChestData is a struct copy, so a chest keeps the values it was given even if the database
    /// asset changes later.
    /// </summary>
    [System.Serializable]
    public class PlayersChestBox
    {
        /// <summary>
        /// Current state of the chest
        /// </summary>
        public ChestBox.ChestModeType CurrentMode;

        /// <summary>
        /// Something about current chestbox
        /// </summary>
        public ChestBoxStruct ChestData;
    }
}
