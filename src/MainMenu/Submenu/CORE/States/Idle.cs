/*
 * Starting state of a submenu, with no effect of its own. An open or close request moves it to
 * Opening or Closing, which queue their commands.
 */
using eSavca.Observer;

namespace MainMenu.Submenu.CORE.States
{
    class Idle : ABaseSubmenuState
    {
        public Idle(ASubmenu item) : base(item)
        {
		}
		
        public override void Disabled()
        {
        }
        
        public override void Enabled()
        {
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }
        
        public override void DoClose()
        {
            GotoState<Closing>();
        }

        public override void DoOpen()
        {
            GotoState<Opening>();
        }
    }
}
