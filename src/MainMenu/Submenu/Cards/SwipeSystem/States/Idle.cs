/*
 * Resting state between swipes. On entry it ends drag mode on every wagon and focuses the current
 * one, and a drag moves on to OnPreDrag unless a wagon has asked to pause swiping.
 */
using UnityEngine;
using eSavca.StateMachine;
using eSavca.Observer;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.SwipeSystem.States
{
    internal class Idle : ABase_SwipeState
    {
        public Idle(UISwipeSystem item) : base(item) { }

        public override void Disabled()
        {
            
        }

       

        public override void Enabled()
        {
            // set states to all panels

            StateOwner.WagonPanels.Each((item, count) => item.Wagon.OnDragEnd());

            // Focus is applied only when the current wagon's flag is Non or False, so a wagon
            // already focused is not focused again.
            if (StateOwner.WagonPanels[StateOwner.CurrentWagonIndex].Wagon.FLAG_FOCUSON == FLAG_Bool.Non ||
                StateOwner.WagonPanels[StateOwner.CurrentWagonIndex].Wagon.FLAG_FOCUSON == FLAG_Bool.False)
            {
                StateOwner.WagonPanels[StateOwner.CurrentWagonIndex].Wagon.OnWagonFocus();
            }
        }

        public override void Enabled(Pack data)
        {
        }

        /// <summary>
        /// A flagged wagon moves the swipe system to the paused state; otherwise OnPreDrag is entered.
        /// </summary>
        public override void OnDragAction()
        {
            // check is wagon ready to drag

            StateOwner.WagonPanels.Each((panel, count) =>
            {
                if (panel.Wagon.FLAG_PAUSE_SWIPESYS == FLAG_Bool.True)
                {
                    GotoState<Paused>();
                }
            });
            // The loop may already have entered Paused; this check then skips the move to
            // OnPreDrag.
            if (StateOwner.CurrentState is Paused) return;

            GotoState<OnPreDrag>();
        }

        /// <summary>
        /// Writes the new index straight into the referenced field, then enters OnPreDrag with a
        /// Pack. That overload goes on to OnDragEnd, which glides the camera to the new wagon.
        /// </summary>
        public override void ForceUpdateIndex(ref int currIndex, int newIndex)
        {
            currIndex = newIndex;
            GotoState<OnPreDrag>(default(Pack));
        }

        /// <summary>
        /// Same focus check as Enabled, so reopening while already idle refocuses the current
        /// wagon.
        /// </summary>
        public override void OnOpen()
        {
            if (StateOwner.WagonPanels[StateOwner.CurrentWagonIndex].Wagon.FLAG_FOCUSON == FLAG_Bool.Non ||
                StateOwner.WagonPanels[StateOwner.CurrentWagonIndex].Wagon.FLAG_FOCUSON == FLAG_Bool.False)
            {
                StateOwner.WagonPanels[StateOwner.CurrentWagonIndex].Wagon.OnWagonFocus();
            }
        }
    }
}
