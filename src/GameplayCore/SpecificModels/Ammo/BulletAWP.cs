/*
 * BulletAWP ammo passes initialization and wiping straight to ABaseAmmo and, on explosion, lets
 * its flight effect linger after the bullet.
 */
using UnityEngine;
using GameplayCore.Helpers.Checkers;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.Ammunition;
using eSavca.Utils;
using eSavca.Observer.Unity;

namespace GameplayCore.SpecificModels.Ammo {
	public class BulletAWP : ABaseAmmo {
		[SerializeField]
		private GameObject _effectFly;
		//--------- main methods -----------
															 // botBullet = false by default
		public override void Initialize( Vector2 targetPoint, int familyID, int photonID, float bulletInitVel, 
				WeaponSkinsType typeWeapon, WeaponRariryType rarType, int weaponLvl, bool critical, bool botBullet = false) 
		{
			base.Initialize(targetPoint, familyID, photonID, bulletInitVel, typeWeapon, rarType, weaponLvl, critical, botBullet);
		}

		protected internal override void OnExplode(int hittedByFamID) {
			base.OnExplode(hittedByFamID);
			// Because transform.root is parentless, the effect is detached to the scene top level,
			// then destroyed 1 second later, independent of the bullet.
			_effectFly.transform.parent =  transform.root.parent;
			Destroy(_effectFly, 1f);
		}

		protected internal override void OnWipe() {
			base.OnWipe();
		}
	}
}
