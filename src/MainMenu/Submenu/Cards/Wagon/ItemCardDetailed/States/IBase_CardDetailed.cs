/*
 * Detailed item card states; a marker with no members beyond IBaseState.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.States
{
    public interface IBase_CardDetailed : IBaseState
    {
    }
}
