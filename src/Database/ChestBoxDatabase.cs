using UnityEngine;

/// <summary>
/// In this file you can find assets about chestbox
/// </summary>

namespace Database
{
    /// <summary>
    /// The chest stats and the chest sprites are two separate arrays, each keyed by ChestBoxesType.
    /// Nothing here keeps their order or contents in step.
    /// </summary>
    [System.Serializable]
    public class ChestBoxDatabase : ScriptableObject
    {
        [SerializeField]
        private ChestBoxStruct[] _chestData;

        [SerializeField]
        private ChestBoxSprite[] _chestSpriteData;

        public ChestBoxStruct[] Data { get { return _chestData; } }
        public ChestBoxSprite[] DataSprite { get { return _chestSpriteData; } }

        [System.Serializable]
        public struct ChestBoxSprite
        {
            /// <summary>
            /// Wchich chestbox do we want to apply sprite
            /// </summary>
            [Tooltip("Corresponding type")]
            public ChestBoxesType Type;

            /// <summary>
            /// Chest's sprite
            /// </summary>
            [Tooltip("Chest Sprite")]
            public Sprite ChestSprite;
        }

        /// <summary>
        /// This is a struct, so PlayersChestBox.ChestData holds its own copy of these values rather
        /// than a link to the asset.
        /// </summary>
        [System.Serializable]
        public struct ChestBoxStruct
        {
            /// <summary>
            /// TimeToOpen and TimeSpeedUp are in seconds. BoxNameID is a localization key, not
            /// display text.
            /// </summary>
            [Tooltip("Corresponding type")]
            public ChestBoxesType Type;

            /// <summary>
            /// The ID of the chestname
            /// </summary>
            [Tooltip("The ID name of this chestbox (ref to localizator)")]
            public int BoxNameID;

            /// <summary>
            /// The amount of gold it contains
            /// </summary>
            [Tooltip("The quantity of gold")]
            public int GoldQuantity;

            /// <summary>
            /// All cards stored in this box
            /// </summary>
            [Tooltip("The cards it contain")]
            public ChestRewardCardStruct[] Cards;

            /// <summary>
            /// Time period it takes to open
            /// </summary>
            [Tooltip("Seconds time to open")]
            public int TimeToOpen;

            /// <summary>
            /// Seconds the opening time is reduced by watching a video
            /// </summary>
            [Tooltip("Seconds that will reduce current time amount by watching a video")]
            public int TimeSpeedUp;

            /// <summary>
            /// Price to instant open
            /// </summary>
            [Tooltip("The amount of crystals for instance open")]
            public int CrystalFee;
        }

        /// <summary>
        /// A chest can hold several of these entries, one per card rarity, each giving CardQuantity
        /// cards.
        /// </summary>
        [System.Serializable]
        public struct ChestRewardCardStruct
        {
            /// <summary>
            /// The rarity of card this chestbox contains
            /// </summary>
            public WeaponRariryType CardRarityType;

            /// <summary>
            /// Amount cards of this type to give
            /// </summary>
            public int CardQuantity;
        }
    }
}
