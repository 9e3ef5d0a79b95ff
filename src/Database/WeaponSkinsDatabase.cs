/*
 * Serialized table of weapons, each with its list of skins and the sprite, rarity, name ID and
 * minimum user level of every skin. DataUtils reads it to map skins to weapons, find a skin's data
 * and list a weapon's skins.
 */
using System;
using UnityEngine;

namespace Database
{
    [Serializable]
    public class WeaponSkinsDatabase : ScriptableObject
    {
        /// <summary>
        /// Data hands out this array itself, so edits made through it change the asset's values.
        /// </summary>
        [SerializeField] private WeaponSkinsStruct[] _cardData;

        public WeaponSkinsStruct[] Data
        {
            get { return _cardData; }
        }

        [Serializable]
        public struct SkinsStruct
        {
            [Tooltip("Skin Sprite")] public Sprite Sprite;

            [Tooltip("Skin type")] public WeaponSkinsType SkinType;
            [Tooltip("Skin name ID (ref to localizator)")] public int SkinNameID;

            [Tooltip("Corresponding color")] public WeaponSkinRarityType SkinRarity;

            [Tooltip("Minimum level of the player to access this card")]
            public int MinUserLevel;
        }

        [Serializable]
        public struct WeaponSkinsStruct
        {
            [Tooltip("Corresponding type")] public WeaponType WeaponType;

            [Tooltip("All skins available")] public SkinsStruct[] SkinsCollection;
        }
    }
}
