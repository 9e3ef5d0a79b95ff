/*
 * Start-up state of the deck: it asks the weapon list to rebuild its cards, then moves to Idle.
 */
using eSavca.Observer;
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.States {
    class Builder : ABase_WagonSkins {
        #region Constructors ..............................................................
        public Builder(Wagon_SkinsDeck item) : base(item) { }
        #endregion

        #region Methods ..............................................................
        public override void Disabled() {
        }

        public override void Enabled() {
            // WTag must already be initialised; Start does this through Add before entering this
            // state.
            StateOwner.WTag.ReBuildAll();
            GotoState<Idle>();
        }

        public override void Enabled(Pack data) {
        }
        #endregion
    }
}
