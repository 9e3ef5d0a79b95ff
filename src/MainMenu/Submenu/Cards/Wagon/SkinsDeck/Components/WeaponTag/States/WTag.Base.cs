/*
 * Contract for weapon tag states: rebuild, select a card by integer index, and react to selection
 * changes.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag.States
{
    public interface IBase_WTag : IBaseState
    {
        void ReBuild();
        void OnSelectCard(int index);
        void OnSelectedChange();
    }
}
