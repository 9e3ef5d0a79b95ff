/*
 * Base for Wagon_ArmorDeck's states; it adds a Rebuild hook that does nothing unless a state
 * overrides it.
 */
using UnityEngine;
using eSavca.Observer;
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.ArmorDeck.States
{
    public abstract class ABase_ArmorDeck : ABaseState<Wagon_ArmorDeck, ABase_ArmorDeck, IBase_ArmorDeck>, IBase_ArmorDeck
    {
        public ABase_ArmorDeck(Wagon_ArmorDeck item) : base(item) { }
        public virtual void Rebuild() { }
    }
}
