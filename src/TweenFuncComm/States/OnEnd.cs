/*
 * Final state of a TweenFuncCommand, reached after the tween completes.
 */
namespace TweenFuncComm.States
{
    class OnEnd : ABaseTweenCommState
    {
        public OnEnd(TweenFuncCommand item)
            : base(item)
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

        public override bool IsEnd()
        {
            // Resets to Idle so the cycle is ready to start over, and returns true so Execute
            // reports the command as done.
            GotoState<Idle>();
            return true;
        }
    }
}
