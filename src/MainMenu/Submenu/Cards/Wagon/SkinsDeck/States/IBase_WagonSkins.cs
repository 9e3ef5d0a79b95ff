/*
 * Wagon skins deck states; declares nothing beyond IBaseState.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.States
{
    public interface IBase_WagonSkins : IBaseState
    {
    }
}
