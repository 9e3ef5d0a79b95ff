using UnityEngine;

/// <summary>
/// In this object you can find some values about ammo used by the weapon
/// </summary>

namespace Database
{
    /// <summary>
    /// ScriptableObject asset holding ammo settings. Data returns the serialized array itself, not
    /// a copy.
    /// </summary>
    [System.Serializable]
    public class AmmoDatabase : ScriptableObject
    {
        [SerializeField]
        private AmmoStruct[] _ammoData;

        public AmmoStruct[] Data { get { return _ammoData; } }

        /// <summary>
        /// Nothing here keeps Type unique across entries. As a struct, an entry copied into a local
        /// variable no longer changes the array.
        /// </summary>
        [System.Serializable]
        public struct AmmoStruct
        {
            /// <summary>
            /// What type this struct belongs to
            /// </summary>
            public AmmoType Type;

            /// <summary>
            /// The damage power of this object.
            /// Once this object collides another object, it should affect his Armor by own HitForce value
            /// </summary>
            [Tooltip("The damage power of this object.\nOnce this object collides another object, it should affect his Armor by own HitForce value")]
            public float HitForce;

            /// <summary>
            /// The damage power of the Explosion.
            /// Once this object collides another object, the explosing wave will damage all it touches
            /// </summary>
            [Tooltip("The damage power of the explosion.\nOnce this object collides another object, the explosing wave will damage all it touches")]
            public float WaveHitForce;

            /// <summary>
            /// Describes the circle radius of the wave destruction
            /// </summary>
            [Tooltip("Describe the circle with this radius of wave damage")]
            public float WaveRadius;

            /// <summary>
            /// How this object will behave when explode in time, which explosion type it has
            /// </summary>
            public ExplosionType ExplodingTypeEffect;

            /// <summary>
            /// Flying speed
            /// </summary>
            [Tooltip("Flying speed")]
            public float SpeedFly;

            /// <summary>
            /// The force this object produce on hit
            /// </summary>
            [Tooltip("The force that will influence warrior hands once the shoot is done")]
            public float KickBackForce;
        }
    }
}
