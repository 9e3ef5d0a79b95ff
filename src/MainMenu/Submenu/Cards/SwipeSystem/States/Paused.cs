/*
 * Holds the swipe system while any wagon has FLAG_PAUSE_SWIPESYS set to True. Drags are ignored,
 * and each frame it checks the wagons again.
 */
using UnityEngine;
using eSavca.Observer;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.SwipeSystem.States
{
    internal class Paused : ABase_SwipeState
    {
        public Paused(UISwipeSystem item) : base(item) { }

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {
            
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnFrameUpdate()
        {
            // check is wagon free to work

            bool pauseOn = false;

            StateOwner.WagonPanels.Each((panel,count) => 
            {
                if(panel.Wagon.FLAG_PAUSE_SWIPESYS == FLAG_Bool.True)
                {
                    pauseOn = true;
                }
            });

            // The system returns to Idle only when no wagon still asks for a pause.
            if(!pauseOn)
            {
                GotoState<Idle>();
            }
            
        }
    }
}
