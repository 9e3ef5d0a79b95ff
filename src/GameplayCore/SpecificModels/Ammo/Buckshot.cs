using eSavca.Observer.Unity;
using GameplayCore.Helpers.Checkers;
using GameplayCore.SpecificModels.AIOpponents;
using GameplayCore.BaseModels.PlayableObj;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.Ammunition;
using eSavca.Utils;
using GameplayCore.SpecificModels.Player;
using UnityEngine;

namespace GameplayCore.SpecificModels.Ammo {
    /// <summary>
    /// Uses all behaviour of ABaseAmmo unchanged.
    /// </summary>
    public class Buckshot : ABaseAmmo {
    }
}
