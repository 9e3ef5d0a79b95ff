/*
 * Resting state of the armor deck: it does nothing on entry or exit and leaves only when Rebuild
 * is called.
 */
using System;
using eSavca.Observer;
using eSavca.StateMachine;
using MainMenu.Submenu.Cards.Wagon.ItemCard;
using MainMenu.Submenu.Cards.Wagon.CORE;
using eSavca.Utils.Singletons;

namespace MainMenu.Submenu.Cards.Wagon.ArmorDeck.States
{
    internal class Idle : ABase_ArmorDeck
    {
        public Idle(Wagon_ArmorDeck item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// ResetWagon on the deck calls this, sending control to Builder, which recreates all
        /// cards.
        /// </summary>
        public override void Rebuild()
        {
            base.GotoState<Builder>();
        }
    }
}
