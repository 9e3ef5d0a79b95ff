using UnityEngine;

namespace Database
{
    /// <summary>
    /// ScriptableObject asset with the settings for each gun.
    /// </summary>
    [System.Serializable]
    public class GunsDatabase : ScriptableObject
    {
        [SerializeField]
        private GunStruct[] _gunData;

        public GunStruct[] Data { get { return _gunData; } }

        /// <summary>
        /// AmmoType links each gun to its AmmoDatabase entry. GunNameID is a localization key.
        /// </summary>
        [System.Serializable]
        public struct GunStruct
        {
            /// <summary>
            /// The ID of this gun name
            /// </summary>
            [Tooltip("The ID of this gun model (ref to localizator)")]
            public int GunNameID;

            /// <summary>
            /// Gun type
            /// </summary>
            [Tooltip("Corresponding type")]
            public WeaponType Type;

            /// <summary>
            /// Ammo it is using to fire
            /// </summary>
            [Tooltip("The ammo this gun can shoot")]
            public AmmoType AmmoType;

            /// <summary>
            /// Fire effect
            /// </summary>
            [Tooltip("The effect of shoot")]
            public FireEffectType FireType;

            /// <summary>
            /// Weapon zoom system
            /// </summary>
            [Tooltip("Zooming system")]
            public WeaponZoomType ZoomType;

            /// <summary>
            /// How much will be bullet's speed on the fly
            /// </summary>
            [Tooltip("The velocity bullet inherits on fire")]
            public float SpeedBulletVelocity;

            /// <summary>
            /// If magazine is easy - this value will still be 0
            /// </summary>
            [Tooltip("The time amount of reload magazine")]
            public float TimeMagazineReload;

            /// <summary>
            /// Maximum amount bullet allowed to hold (in all magazines included)
            /// </summary>
            [Tooltip("The maximum amount of bullets the player can hold once posesing this weapon")]
            public int MaxAmountBulletsHold;

            /// <summary>
            /// Helping value to describe fire end point that will be attached to warrior while using this gun
            /// </summary>
            [Tooltip("Multiplier of distance between Init and End point\nused for placing point for camera follow use")]
            public float MultiplierDistanceCamF;

            /// <summary>
            /// Script name that contains weapon actions and events
            /// </summary>
            [Tooltip("The name of the class that will cotrol weapon\nNOTE: THE CLASS SHOULD NOT HAVE ANY NAMESPACE (or place full path to the class object)")]
            public string WeaponControlComponentClassName;
        }
    }
}
