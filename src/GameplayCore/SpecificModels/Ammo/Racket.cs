using GameplayCore.BaseModels.Ammunition;
using UnityEngine;

namespace GameplayCore.SpecificModels.Ammo
{
    /// <summary>
    /// Projectile that detaches and fades its flight particles on wipe instead of destroying them
    /// with the body.
    /// </summary>
    public class Racket : ABaseAmmo
    {
        [SerializeField]
        private ParticleSystem _effectFly;

        public override void Initialize(Vector2 targetPoint, int familyID, int photonID, float bulletInitVel, WeaponSkinsType typeWeapon, WeaponRariryType rarType, int weaponLvl, bool critical, bool botBullet = false)
        {
            base.Initialize(targetPoint, familyID, photonID, bulletInitVel, typeWeapon, rarType, weaponLvl, critical, botBullet);
        }
        protected internal override void OnWipe()
        {
            // Unparenting first keeps the trail alive after the projectile object is destroyed by
            // the base wipe.
            _effectFly.transform.parent = null;
            // Emission is stopped, not cleared, so particles already emitted finish their lifetime
            // during the 3 second delay.
            ParticleSystem[] ml = _effectFly.GetComponentsInChildren<ParticleSystem>(true);
            foreach (var item in ml)
            {
                var psEms = item.emission;
                psEms.enabled = false;
            }
            Destroy(_effectFly.gameObject, 3);

            base.OnWipe();
        }
    }
}
