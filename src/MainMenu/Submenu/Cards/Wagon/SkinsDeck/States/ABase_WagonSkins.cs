/*
 * Base for the deck states, binding them to Wagon_SkinsDeck with no shared behaviour of their own.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.States {
    public abstract class ABase_WagonSkins : ABaseState<Wagon_SkinsDeck, ABase_WagonSkins, IBase_WagonSkins>, IBase_WagonSkins {
        #region Constructors ..............................................................
        public ABase_WagonSkins(Wagon_SkinsDeck item) : base(item) { }
        #endregion
    }
}
