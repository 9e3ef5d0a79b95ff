/*
 * Contract for weapon deck states: IBaseState plus a Rebuild operation.
 */
namespace MainMenu.Submenu.Cards.Wagon.WeaponDeck.States
{
    using eSavca.StateMachine;

    public interface IBase_WeaponDeck : IBaseState
    {
        void Rebuild();
    }
}
