/*
 * Serialized list of level rows, each holding a level's XP threshold, stat bonuses and kill and
 * level-up rewards. DataUtils indexes it by level to price a kill and scans it to turn an XP total
 * into level data.
 */
using System;
using UnityEngine;

namespace Database
{
    [Serializable]
    public class XpProgressDatabase : ScriptableObject
    {
        [SerializeField] private LevelData[] _levels;

        public LevelData[] Data
        {
            get { return _levels; }
        }

        [Serializable]
        public struct LevelData
        {
            public string LevelName;
            /// <summary>
            /// Summed over all reached rows by GetLevelDataByXP to give Sum_Armor and Sum_Health.
            /// </summary>
            public int Supl_Armor;
            public int Supl_Health;
            /// <summary>
            /// A row counts as reached once XP is at or above this value; differences between
            /// consecutive limits also set each level's length.
            /// </summary>
            public int XPLimit;

            [Tooltip("The ammount of xp player will get if it will kill this level of player")]
            public int XP_giveOnDeath_toKiller;

            [Tooltip("The maximum ammount of gold player will get if it will kill this level of player")]
            public int Gold_Max_giveOnDeath;

            [Tooltip("This gold you will get if you step up to the next level")]
            public int Reward_Gold;

            [Tooltip("This crystals you will get if you step up to the next level")]
            public int Reward_Crystal;
        }
    }
}
