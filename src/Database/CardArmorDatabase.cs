using UnityEngine;

namespace Database
{
    /// <summary>
    /// ScriptableObject asset listing the armor cards available to each warrior type.
    /// </summary>
    [System.Serializable]
    public class CardArmorDatabase : ScriptableObject
    {
        [SerializeField]
        private CardArmorStruct[] _cardData;

        public CardArmorStruct[] Data { get { return _cardData; } }

        [System.Serializable]
        public struct CardArmorStruct
        {
            /// <summary>
            /// Warrior
            /// </summary>
            [Tooltip("Warrior")]
            public WarriorType WarriorType;

            /// <summary>
            /// All armor this warrior can put on
            /// </summary>
            [Tooltip("All armor this warrior can put on")]
            public ArmorDescription[] AllArmor;
        }

        /// <summary>
        /// Despite its name, this is a class. When a CardArmorLevelStruct is copied, both copies
        /// share one buff object, and the setters change it for every holder.
        /// </summary>
        [System.Serializable]
        public class CardArmorBuffStruct
        {
            /// <summary>
            /// Stamina value plus to user
            /// </summary>
            [Tooltip("Armor stamina value")]
            [SerializeField]
            private float _stamina;

            /// <summary>
            /// Move values plus to user
            /// </summary>
            [Tooltip("Players move speed value")]
            [SerializeField]
            private float _moveSpeed;

            /// <summary>
            /// Fly values plus to user
            /// </summary>
            [Tooltip("Players fly speed value")]
            [SerializeField]
            private float _flySpeed;

            /// <summary>
            /// These properties wrap the serialized private fields, so the Inspector and the code
            /// edit the same values.
            /// </summary>
            public float Stamina { get { return _stamina; } set { _stamina = value; } }
            public float MoveSpeed { get { return _moveSpeed; } set { _moveSpeed = value; } }
            public float FlySpeed { get { return _flySpeed; } set { _flySpeed = value; } }
        }

        /// <summary>
        /// Rarity uses the same WeaponRariryType as weapon cards.
        /// </summary>
        [System.Serializable]
        public struct ArmorDescription
        {
            /// <summary>
            /// Armor type
            /// </summary>
            public DragonArmorType ArmorType;

            /// <summary>
            /// Armor rarity
            /// </summary>
            public WeaponRariryType Rarity;

            /// <summary>
            /// The sprite of card
            /// </summary>
            public Sprite CardSprite;

            /// <summary>
            /// Set of items relating to the armor
            /// </summary>
            public int SetNameID;

            /// <summary>
            /// Minimum level of the player to access this card
            /// </summary>
            [Tooltip("Minimum level of the player to access this card")]
            public int MinUserLevel;

            /// <summary>
            /// All progress levels
            /// </summary>
            [Tooltip("Available progress levels")]
            public CardArmorLevelStruct[] Levels;
        }

        /// <summary>
        /// CurrencyPrice reuses CardWeaponDatabase.CurrencyPriceStruct, so armor and weapon upgrade
        /// prices have the same shape.
        /// </summary>
        [System.Serializable]
        public struct CardArmorLevelStruct
        {
            /// <summary>
            /// Points needed for next update to pass
            /// </summary>
            [Tooltip("Points to next update")]
            public int PointsNextLevel;

            /// <summary>
            /// It's gonna cost in armor update progress
            /// </summary>
            public CardWeaponDatabase.CurrencyPriceStruct[] CurrencyPrice;

            /// <summary>
            /// All armor buff
            /// </summary>
            [Tooltip("The armor buffs")]
            public CardArmorBuffStruct ArmorBuff;
        }
    }
}
