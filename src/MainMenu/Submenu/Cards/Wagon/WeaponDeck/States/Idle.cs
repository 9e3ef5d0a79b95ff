/*
 * Resting state of the weapon deck after a build. A rebuild request sends it back to Builder,
 * which rebuilds the list and returns here.
 */
using eSavca.Observer;

namespace MainMenu.Submenu.Cards.Wagon.WeaponDeck.States
{
    internal class Idle : ABase_WeaponDeck
    {
        public Idle(Wagon_WeaponDeck item) : base(item)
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
        }

        public override void Rebuild()
        {
            GotoState<Builder>();
        }
    }
}
