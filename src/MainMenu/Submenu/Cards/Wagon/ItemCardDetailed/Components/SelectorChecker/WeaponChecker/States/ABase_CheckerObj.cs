/*
 * The shared base for weapon checker states. It ties the generic state type to WeaponCheckerObject
 * as owner and IBase_CheckerObj as the state interface, so Idle and Expand reach the digits and
 * the index through StateOwner.
 */
using UnityEngine;
using eSavca.StateMachine;
using eSavca.Observer;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.WeaponChecker.States
{   //==============================================================
    public abstract class ABase_CheckerObj : ABaseState<WeaponCheckerObject, ABase_CheckerObj, IBase_CheckerObj>, IBase_CheckerObj
    {
        public ABase_CheckerObj(WeaponCheckerObject item) : base(item) { }
        //==============================================================
    }
}
