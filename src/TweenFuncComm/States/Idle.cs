/*
 * Starting state of a TweenFuncCommand. Its first execute switches to OnAction, the only state
 * TweenFuncCommand lists as reachable from Idle.
 */
using eSavca.Observer;

namespace TweenFuncComm.States
{
    /// <summary>
    /// Idle :
    ///     desc:   Just a empty state
    /// </summary>
    class Idle : ABaseTweenCommState
    {
        public Idle(TweenFuncCommand item)
            : base(item)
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

        public override void OnExecuteFunc()
        {
            GotoState<OnAction>();
        }
    }
}
