/*
 * Standard bullet ammo that leaves initialization and wiping entirely to ABaseAmmo and, on
 * explosion, keeps its flight effect briefly alive after detaching it.
 */
using UnityEngine;
using GameplayCore.Helpers.Checkers;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.Ammunition;
using eSavca.Utils;
using eSavca.Observer.Unity;

namespace GameplayCore.SpecificModels.Ammo {
	public class Bullet : ABaseAmmo {
		[SerializeField]
		private GameObject _effectFly;
		//--------- main methods -----------
		public override void Initialize( Vector2 targetPoint, int familyID, int photonID, float bulletInitVel, 
				WeaponSkinsType weaponType, WeaponRariryType rarType, int weaponLvl, bool critical, bool botBullet = false) 
		{
			base.Initialize(targetPoint, familyID, photonID, bulletInitVel, weaponType, rarType, weaponLvl, critical, botBullet);
		}

		protected internal override void OnWipe() {
			base.OnWipe();
		}
		
		protected internal override void OnExplode(int hittedByFamID) {
			base.OnExplode(hittedByFamID);
            // transform.root has no parent, so this moves the effect to the scene's top level,
            // where it outlives the bullet for one more second.
            _effectFly.transform.parent =  transform.root.parent;
			Destroy(_effectFly, 1f);
        }
	}
}
