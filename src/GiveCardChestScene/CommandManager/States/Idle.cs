/*
 * Initial command state that starts the action on the first Execute.
 */
using Database;
using eSavca.Observer;

namespace GiveCardChestScene.CommandManager.States
{
    internal class Idle : ABase_CommCtrl
    {
        public Idle(CommandController item)
            : base(item)
        { }

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {
            
        }

        public override void Enabled(Pack data)
        {
        }

        public override bool OnExecute()
        {
            // Moving to ActionState runs the gift action. Returning false keeps the command
            // unfinished until ActionState sees Process_End.
            GotoState<ActionState>();
            return false;
        }
    }

}
