/*
 * Base for weapon-deck states. Rebuild does nothing unless overridden, so only a state that
 * overrides it reacts to a reset.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.WeaponDeck.States
{
    public abstract class ABase_WeaponDeck : ABaseState<Wagon_WeaponDeck, ABase_WeaponDeck, IBase_WeaponDeck>, IBase_WeaponDeck
    {
        public ABase_WeaponDeck(Wagon_WeaponDeck item) : base(item)
        {
        }

        public virtual void Rebuild()
        {
        }
    }
}
