/*
 * Shotgun whose fire action runs the base gun handling, then plays the shotgun fire sound at the
 * gun's position.
 */
using GameplayCore.BaseModels.Weapon;
using GameplayCore.Managers;
using UnityEngine;

public class ShotGun : AGun
{
    protected internal override void OnFireAction()
    {
        base.OnFireAction();
        eSavca.Utils.Singletons.SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(SoundCollection.Weapon_Fire_Shotgun,
                transform.position);
    }
}
