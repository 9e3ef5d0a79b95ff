/*
 * Weapon checker states; like the armour one, it adds nothing to IBaseState.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.WeaponChecker.States
{
    public interface IBase_CheckerObj : IBaseState
    {
    }
}
