/*
 * Inert state that reports IsNeutralState as true, does nothing on entry or exit, and leaves only
 * when a remote Idle or Fly announcement arrives.
 */
using eSavca.Observer;

namespace GameplayCore.BaseModels.Warrior.BasicBehaviour
{
    /// <summary>
    /// The neutral state of ABasePlayer
    /// </summary>
    internal class Neutral : ABaseBehaviour
    {
        /// <summary>
        /// Create the Neutral State
        /// </summary>
        public Neutral(ABasePlayer item) : base(item)
        {
        }

        public override bool IsNeutralState => true;

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// A repeated Neutral announcement leaves the state unchanged.
        /// </summary>
        public override void RPC_Neutral()
        {
        }

        public override void RPC_Idle()
        {
            GotoState<Idle>();
        }

        public override void RPC_Fly()
        {
            GotoState<Fly>();
        }
    }
}
