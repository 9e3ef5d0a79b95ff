/*
 * Contract for my-deck states: IBaseState plus Rebuild and a switch between two cards.
 */
namespace MainMenu.Submenu.Cards.Wagon.MyDeck.States
{
    using eSavca.StateMachine;

    public interface IBase_MyDeck : IBaseState
    {
        void DoSwitch(ItemCard.Card card1, ItemCard.Card card2);
        void Rebuild();
    }
}
