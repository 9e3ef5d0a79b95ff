/*
 * Grounded resting state that fades to the Idle animation and, on each physics step, picks the
 * next state from input. On the owning client or a bot, it switches to Fly when the ground trigger
 * is exited, announces Idle to other clients and syncs the rigidbody. Remote copies change state
 * only through the RPC_ overrides.
 */
using eSavca.Observer;

namespace GameplayCore.BaseModels.Warrior.BasicBehaviour
{
    /// <summary>
    /// The idle state of ABasePlayer
    /// </summary>
    internal class Idle : ABaseBehaviour
    {
        /// <summary>
        /// Create the Idle State
        /// </summary>
        public Idle(ABasePlayer item) : base(item)
        {
        }

        public override void Disabled()
        {
            if (StateOwner.photonView != null && StateOwner.photonView.isMine || StateOwner.IsBotObject)
                StateOwner.GroundChecker.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled()
        {
            StateOwner.BodyWarrior.animation.FadeIn("Idle", 0.25f, 0);

            if (StateOwner.photonView != null && StateOwner.photonView.isMine || StateOwner.IsBotObject)
            {
                StateOwner.GroundChecker.AddEventListener(OnEventHandler);

                if (StateOwner.photonView != null)
                    StateOwner.photonView.RPC("PunRPCCall_BasePlayer_SetState", PhotonTargets.Others,
                        BasePlayerStates.Idle);
                // The rigidbody state is shared each time Idle is entered on the owner or a bot.
                StateOwner.RPC_SyncRigBody2D();
            }
        }

        public override void Enabled(Pack data)
        {
            throw new System.NotImplementedException();
        }

        public override void OnFixedUpdate(float inputHorizontalValue, float inputVerticalValue)
        {
            base.OnFixedUpdate(inputHorizontalValue, inputVerticalValue);

            // Running is checked before jumping. Both inputs go into the pack, and
            // Run.Enabled(Pack) reads the first one as its starting direction.
            if (Settings.CONDITION_PlayerRUN(inputHorizontalValue))
                GotoState<Run>(new Pack() {Parameters = new object[] {inputHorizontalValue, inputVerticalValue}});
            else if (StateOwner.JetPack == null ||
                     (StateOwner.JetPack.CurrentState != null && StateOwner.JetPack.CurrentState.IsSleeping()) ||
                     StateOwner.JetPack.UseJetPack == false)
            {
                // Jumping is considered only when there is no jetpack, its state is sleeping, or
                // it is not in use.
                if (Settings.CONDITION_JumpFly(inputHorizontalValue, inputVerticalValue)) GotoState<Jump>();
            }
        }

        /// <summary>
        /// Events are handled in here
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType) e.EnumType)
            {
                // Walking off an edge without jumping leads to Fly.
                case DispatchedType.Checkers_OnGroundTriggerExit:
                    GotoState<Fly>();
                    break;
            }
        }

        /// <summary>
        /// These handlers let remote copies follow the state the owner announces.
        /// </summary>
        public override void RPC_Run()
        {
            GotoState<Run>();
        }

        public override void RPC_Fly()
        {
            GotoState<Fly>();
        }

        public override void RPC_Jump()
        {
            GotoState<Jump>();
        }
    }
}
