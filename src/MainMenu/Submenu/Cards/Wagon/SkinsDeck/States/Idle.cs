/*
 * Resting state of the deck; entering it does nothing, and its only allowed move is back to
 * Builder.
 */
using eSavca.Observer;
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.States {
    class Idle : ABase_WagonSkins {
        #region Constructors ..............................................................
        public Idle(Wagon_SkinsDeck item) : base(item) { }
        #endregion

        #region Methods ..............................................................
        public override void Disabled() {
        }

        public override void Enabled() {
        }

        public override void Enabled(Pack data) {
        }
        #endregion
    }
}
