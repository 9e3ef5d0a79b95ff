/*
 * Unity asset pairing sprites with integer IDs. Data returns the serialized array, and no ID
 * lookup or uniqueness check happens here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Database
{
    [Serializable]
    public class SpriteDatabase : ScriptableObject
    {
        [Serializable]
        public struct SpriteData
        {
            public Sprite Sprite;
            public int ID;
        }

        public SpriteData[] Data
        {
            get { return _sprites; }
        }

        [SerializeField]
        SpriteData[] _sprites;
    }
}
