/*
 * When Space is pressed, builds the armature named "weaponName" and sets it as the child armature
 * of the "weaponSlot" slot on this object's DragonBones armature.
 */
using UnityEngine;
using DragonBones;

public class TestDB : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SwitchWeapon();
        }
    }

    void SwitchWeapon()
    {
        // Needs a UnityArmatureComponent on the same GameObject.
        var armatureComp = gameObject.GetComponent<UnityArmatureComponent>();
        var weapon = UnityFactory.factory.BuildArmature("weaponName");
        armatureComp.armature.GetSlot("weaponSlot").childArmature = weapon;
    }
}
