/*
 * Contract every item card state implements beyond IBaseState: press, unpress, ready switch,
 * refresh and per-frame update.
 */
namespace MainMenu.Submenu.Cards.Wagon.ItemCard.States {
    using eSavca.StateMachine;

    public interface IBase_Card : IBaseState {
        void DoUnpress();
        void DoReadySwitch();
        void DoRefresh();
        void OnCardPress();
        void OnFrameUpdate();
    }
}
