using UnityEngine;

namespace Database
{
    /// <summary>
    /// ScriptableObject asset describing weapon cards for each weapon type and rarity.
    /// </summary>
    [System.Serializable]
    public class CardWeaponDatabase : ScriptableObject
    {
        [SerializeField]
        private CardWeaponStruct[] _cardData;

        public CardWeaponStruct[] Data { get { return _cardData; } }

        /// <summary>
        /// Each weapon type holds one RariryProps entry per rarity. Nothing here keeps the types or
        /// rarities unique.
        /// </summary>
        [System.Serializable]
        public struct CardWeaponStruct
        {
            /// <summary>
            /// Weapon type
            /// </summary>
            [Tooltip("Corresponding type")]
            public WeaponType WeaponType;

            /// <summary>
            /// All available rarities
            /// </summary>
            public RariryProps[] RarityProprietes;
        }

        /// <summary>
        /// MinUserLevel applies per rarity, so different rarities of the same weapon can unlock at
        /// different levels.
        /// </summary>
        [System.Serializable]
        public struct RariryProps
        {
            /// <summary>
            /// Weapon rarity
            /// </summary>
            public WeaponRariryType WeaponRarity;

            /// <summary>
            /// Minimum level of the player to access this card
            /// </summary>
            [Tooltip("Minimum level of the player to access this card")]
            public int MinUserLevel;

            /// <summary>
            /// All progress levels
            /// </summary>
            [Tooltip("Available progress levels")]
            public CardWeaponLevelStruct[] Levels;
        }

        /// <summary>
        /// Unlike the armor buff, this is a struct, so each copy of a level entry carries its own
        /// buff values.
        /// </summary>
        [System.Serializable]
        public struct CardWeaponBuffStruct
        {
            /// <summary>
            /// Speed attack plus to user's weapon
            /// </summary>
            [Tooltip("Increase weapon's speed attack")]
            public float SpeedAttack;

            /// <summary>
            /// Damage plus to user's weapon
            /// </summary>
            [Tooltip("Increase weapon's damage attack")]
            public float Damage;

            /// <summary>
            /// Amount of bullets magazine plus to user's weapon
            /// </summary>
            [Tooltip("Increase weapon's amount of bullets magazine")]
            public int AmountBulletAdding;
        }

        /// <summary>
        /// One price line. A level can list several of these, one for each currency charged.
        /// </summary>
        [System.Serializable]
        public struct CurrencyPriceStruct
        {
            /// <summary>
            /// The type of currency
            /// </summary>
            public CurrencyType Currency;

            /// <summary>
            /// The required quantity
            /// </summary>
            public int Amount;
        }

        /// <summary>
        /// A single upgrade step: the points needed to reach it, its price lines, and the buff it
        /// grants.
        /// </summary>
        [System.Serializable]
        public struct CardWeaponLevelStruct
        {
            /// <summary>
            /// Points needed for next update to pass
            /// </summary>
            [Tooltip("Points to next update")]
            public int PointsNextLevel;

            /// <summary>
            /// It's gonna cost in weapon update progress
            /// </summary>
            public CurrencyPriceStruct[] CurrencyPrice;

            /// <summary>
            /// All weapon buff
            /// </summary>
            [Tooltip("The weapon update parameters")]
            public CardWeaponBuffStruct WeaponBuff;
        }
    }
}
