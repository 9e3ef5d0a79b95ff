/*
 * Unity asset with one entry per weapon skin rarity: a display color, a card sprite and a ProcDrop
 * percentage. OpenChest sums ProcDrop in array order to pick a rarity, so both entry order and the
 * total matter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Database
{
    [Serializable]
    public class RaritySkinsPropsDatabase : ScriptableObject
    {
        [Serializable]
        public struct RaritySkinsStruct
        {
            [Tooltip("Corresponding type")]
            public WeaponSkinRarityType Type;
            [Tooltip("The color specified")]
            public Color ColorRarity;
            [Tooltip("Rarity Card sprite")]
            public Sprite CardSprite;
            [Tooltip("Drop %")]
            public float ProcDrop;

        }

        public RaritySkinsPropsDatabase.RaritySkinsStruct[] Data
        {
            get { return _rarProps; }
        }

        [SerializeField]
        RaritySkinsPropsDatabase.RaritySkinsStruct[] _rarProps;
    }
}
