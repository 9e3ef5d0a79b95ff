/*
 * Ammo type that adds nothing of its own; all behaviour comes from ABaseAmmo.
 */
using eSavca.Observer.Unity;
using GameplayCore.Helpers.Checkers;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.Ammunition;
using eSavca.Utils;
using UnityEngine;

namespace GameplayCore.SpecificModels.Ammo {
    public class Buckshot : ABaseAmmo {
    }
}
