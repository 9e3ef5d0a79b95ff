/*
 * Unity asset that stores, for each weapon rarity type, a display color and a card sprite set in
 * the Inspector. Data exposes the serialized array itself, and no lookup by Type is done here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Database
{
    [Serializable]
    public class RarityPropsDatabase : ScriptableObject
    {
        [Serializable]
        public struct RarityPropsStruct
        {
            [Tooltip("Corresponding type")]
            public WeaponRariryType Type;
            [Tooltip("The color specified")]
            public Color ColorRarity;
            [Tooltip("Rarity Card sprite")]
            public Sprite CardSprite;
        }

        public RarityPropsDatabase.RarityPropsStruct[] Data
        {
            get { return _rarProps; }
        }

        [SerializeField]
        RarityPropsDatabase.RarityPropsStruct[] _rarProps;
    }
}
