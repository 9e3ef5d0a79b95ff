/*
 * Gun whose fire action runs the base handling, then plays the sound filed as Weapon_Fire_AWP at
 * the gun's position.
 */
using GameplayCore.BaseModels.Weapon;
using UnityEngine;
using GameplayCore.Managers;

public class PulseLazerGun : AGun
{
    protected internal override void OnFireAction()
    {
        base.OnFireAction();
        eSavca.Utils.Singletons.SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(SoundCollection.Weapon_Fire_AWP,
                transform.position);
    }
}
