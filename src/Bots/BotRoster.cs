using Database;
using Database.Utils;
using eSavca.Utils.Singletons;
using ExitGames.Client.Photon;
using Factory;

namespace Bots
{
    /// <summary>
    /// Fills BotManager with the bots a single mode plays against, before the mode starts: each bot
    /// gets every property the modes, CreateBot and the panels read (not yet in game, no warrior, the
    /// local player's XP, a level by the chosen difficulty, a default weapon per slot, grey armour, zero stats).
    /// In a team mode the local player joins red (AssignTeam's tie rule) and the bots alternate blue/red, blue first.
    /// </summary>
    public static class BotRoster
    {
        /// <summary>IDs of bots start here, apart from the photon player IDs.</summary>
        public const int FirstBotID = 1000;

        static readonly WeaponSkinsType[] _slotWeapons =
        {
            WeaponSkinsType.AK47_default, WeaponSkinsType.SHOTGUN_default,
            WeaponSkinsType.AWP_default, WeaponSkinsType.BAZOOKA_default
        };

        public static void Fill(int count, bool teams)
        {
            BotManager.RemoveAllBots();
            if (teams) PhotonNetwork.player.SetTeam(PunTeams.Team.red);

            int xp = SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP;
            int level = DataUtils.GetLevelDataByXP(xp).LevelNumber;
            var avatars = ((SpriteDatabase)ObjectsFactory.Instance.GetDatabase(DatabaseType.Avatars)).Data;

            for (int i = 0; i < count; i++)
            {
                var bot = new BotPlayer(FirstBotID + i, "Bot " + (i + 1));
                var props = new Hashtable
                {
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_AlreadyInGame], 0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior], 0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID], avatars[UnityEngine.Random.Range(0, avatars.Length)].ID },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalKills], 0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalAssists], 0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalDeaths], 0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_XP], xp },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_level], BotLevel(level) },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_CritChance], 0f },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_CritDmg], 0f },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_Armor_Type], (int)DragonArmorType.GreySet_Simple },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_Armor_Level], 0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WT_s1], (int)_slotWeapons[0] },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WT_s2], (int)_slotWeapons[1] },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WT_s3], (int)_slotWeapons[2] },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WT_s4], (int)_slotWeapons[3] },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WR_s1], (int)WeaponRariryType.Simply },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WR_s2], (int)WeaponRariryType.Simply },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WR_s3], (int)WeaponRariryType.Simply },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WR_s4], (int)WeaponRariryType.Simply },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WL_s1], 0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WL_s2], 0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WL_s3], 0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Bot_WL_s4], 0 }
                };
                bot.SetCustomProperties(props);
                bot.SetScore(0);
                bot.SetTeam(teams ? (i % 2 == 0 ? PunTeams.Team.blue : PunTeams.Team.red) : PunTeams.Team.none);
                BotManager.AddBot(bot);
            }
        }

        /// <summary>Under AutoSelect the local player's level; else a level within the chosen difficulty's bounds (Settings.LevelsDiffDesc).</summary>
        static int BotLevel(int playerLevel)
        {
            if (Settings.CurrentLevelDiff == LevelDifficulty.AutoSelect) return playerLevel;
            IntVec2 bounds = Settings.LevelsDiffDesc[Settings.CurrentLevelDiff];
            return UnityEngine.Random.Range(bounds.x, bounds.y + 1);
        }
    }
}
