/*
 * Armour checker states; the interface adds no members to IBaseState.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.ArmorChecker.States
{
    public interface IBase_CheckerObj : IBaseState
    {
    }
}
