/*
 * Base for the card states: every hook that Card forwards is an empty virtual method here, so a
 * state overrides only the events it reacts to and ignores the rest.
 */
using UnityEngine;
using eSavca.StateMachine;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.Wagon.ItemCard.States
{
    public abstract class ABase_Card : ABaseState<Card, ABase_Card, IBase_Card>, IBase_Card
    {
        public ABase_Card(Card item) : base(item)
        {
        }

        public virtual void DoUnpress()
        {
        }

        public virtual void DoReadySwitch()
        {
        }

        public virtual void DoRefresh()
        {
        }

        public virtual void OnCardPress()
        {
        }

        public virtual void OnFrameUpdate()
        {
        }
    }
}
