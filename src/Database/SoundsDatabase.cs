/*
 * Unity asset pairing audio clips with SoundCollection values. Data returns the serialized array,
 * with no lookup.
 */
using System;
using UnityEngine;

namespace Database
{
    [Serializable]
    public class SoundsDatabase : ScriptableObject
    {
        [Serializable]
        public struct SoundData
        {
            public AudioClip AudioClip;
            public SoundCollection SoundType;
        }

        public SoundData[] Data
        {
            get { return _data; }
        }

        [SerializeField]
        private SoundData[] _data;
    }
}
