/*
 * Muzzle flash for a gun. The sprite starts fully transparent, and each shot turns it white,
 * randomly flips it about X or leaves it, then clears it again after 0.02 s.
 */
using GameplayCore.BaseModels.Weapon;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Weapon.ShootEffects
{
    public class AKShootEffect : AFireEffectObject
    {
        [SerializeField]
        private SpriteRenderer _effectSprite;

        protected override void Start ()
        {
            base.Start();
            _effectSprite.color = Color.clear;
        }

        public override void OnShoot()
        {
            base.OnShoot();
            _effectSprite.color = Color.white;
            // The int overload of Random.Range excludes its upper bound, so this yields 0 or 1, a
            // turn of 0 or 180 degrees about X.
            _effectSprite.gameObject.transform.Rotate(Random.Range(0, 2) * 180, 0,0);
            StartCoroutine(Utils.Utils.SecondsMethod(0.02f, () =>
            {
                _effectSprite.color = Color.clear;
            }));
        }
    }
}
