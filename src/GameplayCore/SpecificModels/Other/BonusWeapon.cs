using GameplayCore.BaseModels.GameObj;
using UnityEngine;


namespace GameplayCore.SpecificModels.Other
{
    /// <summary>
    /// Weapon pickup whose gun image spins continuously.
    /// </summary>
    class BonusWeapon : ATypedObject
    {
        public override int FamilyID => (int)FamilyType.Object_BonusWeapon;

        [SerializeField]
        private WeaponType _type;

        public WeaponType Type { get { return _type; } }

        [SerializeField]
        [Tooltip("The container that will turn around always")]
        private Transform _gunImageContainer;

        [SerializeField]
        [Tooltip("Speed of turning gun image container")]
        private float _speedTurn = 10;

        private void Update()
        {
            // The container is optional; without it nothing rotates.
            if (_gunImageContainer != null)
                _gunImageContainer.Rotate(Vector3.up * Time.deltaTime * _speedTurn);
        }

    }
}
