/*
 * Bazooka gun whose fire action runs the base gun handling, then plays the bazooka fire sound at
 * the gun's position.
 */
using GameplayCore.BaseModels.Weapon;
using UnityEngine;
using GameplayCore.Managers;

public class Bazooka : AGun
{
    protected internal override void OnFireAction()
    {
        base.OnFireAction();
        eSavca.Utils.Singletons.SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(SoundCollection.Weapon_Fire_Bazooka,
                transform.position);
    }
}
