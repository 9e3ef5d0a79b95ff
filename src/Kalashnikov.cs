/*
 * AK gun whose fire action runs the base gun handling, then plays the AK-47 fire sound at the
 * gun's position. Start only passes on to the base.
 */
using GameplayCore.BaseModels.Weapon;
using UnityEngine;
using GameplayCore.Managers;

public class Kalashnikov : AGun
{
    protected override void Start ()
    {
        base.Start();
    }

    protected internal override void OnFireAction()
    {
        base.OnFireAction();
        eSavca.Utils.Singletons.SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(SoundCollection.Weapon_Fire_Ak47,
                transform.position);
    }
}
