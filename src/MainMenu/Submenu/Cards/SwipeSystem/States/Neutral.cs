/*
 * Starting state of the swipe system. It ignores drags, releases and frame updates, and moves to
 * Idle only when the submenu reports it has opened.
 */
using UnityEngine;
using eSavca.Observer;

namespace MainMenu.Submenu.Cards.SwipeSystem.States
{
    internal class Neutral : ABase_SwipeState
    {
        public Neutral(UISwipeSystem item) : base(item) { }

        public override void Disabled()
        {
           
        }

        public override void Enabled()
        {
            
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnOpen()
        {
            GotoState<Idle>();
        }
    }
}
