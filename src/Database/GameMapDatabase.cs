/*
 * Inspector-edited asset listing each map's type, localized name ID, preview sprite and size, all
 * read through Data.
 */
using UnityEngine;

namespace Database
{
    [System.Serializable]
    public class GameMapDatabase : ScriptableObject
    {
        [SerializeField]
        private MapStruct[] _mapProps;

        /// <summary>
        /// Returns the serialized array itself, so writing to fields of Data[i] changes the loaded
        /// asset's entries in memory.
        /// </summary>
        public MapStruct[] Data { get { return _mapProps; } }

        [System.Serializable]
        public struct MapStruct
        {
            /// <summary>
            /// Map type
            /// </summary>
            [Tooltip("Map type")]
            public MapGame Type;

            /// <summary>
            /// Map name
            /// </summary>
            [Tooltip("Map name ID (ref to localizator)")]
            public int NameID;

            /// <summary>
            /// Map picture
            /// </summary>
            [Tooltip("Map screen shot")]
            public Sprite Pick;

            /// <summary>
            /// Map size
            /// </summary>
            [Tooltip("Size")]
            public Vector2 Size;
        }
    }
}
