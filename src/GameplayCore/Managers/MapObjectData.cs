using System;
using UnityEngine;

namespace GameplayCore.Managers
{
    /// <summary>
    /// A map's root object in the level and the map it is.
    /// </summary>
    [Serializable]
    public class MapObjectData
    {
        public GameObject MapObject;
        public MapGame MapType;
    }
}
