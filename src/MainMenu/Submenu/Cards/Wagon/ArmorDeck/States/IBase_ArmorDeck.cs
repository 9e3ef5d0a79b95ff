/*
 * Contract for armor deck states: IBaseState plus a Rebuild operation.
 */
namespace MainMenu.Submenu.Cards.Wagon.ArmorDeck.States
{
    using eSavca.StateMachine;

    public interface IBase_ArmorDeck : IBaseState
    {
        void Rebuild();
    }
}
