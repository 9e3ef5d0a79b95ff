/*
 * Weapon selector window states: build and bring it in, or close it.
 */
using eSavca.StateMachine;

namespace GameplayCore.UI.WeaponSelection.States
{
    public interface IBase_UIWeaponSelector : IBaseState
    {
        void OnCall_BuildAndBring();
        void OnCall_CloseWindow();
    }
}
