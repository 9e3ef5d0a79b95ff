/*
 * Base for the weapon selector's states. Both request handlers do nothing unless a state overrides
 * them, so a request that arrives in the wrong state is ignored.
 */
using UnityEngine;
using eSavca.StateMachine;

namespace GameplayCore.UI.WeaponSelection.States
{
    public abstract class ABase_UIWeaponSelector : ABaseState<UIWeaponSelector, ABase_UIWeaponSelector, IBase_UIWeaponSelector>,
        IBase_UIWeaponSelector
    {
        public ABase_UIWeaponSelector(UIWeaponSelector item) : base(item)
        {
        }

        public virtual void OnCall_BuildAndBring()
        {
        }

        public virtual void OnCall_CloseWindow()
        {
        }
    }
}
