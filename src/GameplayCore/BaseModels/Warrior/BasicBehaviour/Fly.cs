/*
 * Airborne state entered when the ground checker reports leaving the ground, or when a remote Fly
 * announcement arrives. On entry it plays the rising animation. On the owning client or a bot, it
 * also listens to the ground checker and tells other clients to switch to Fly. Each physics step
 * swaps between rising and falling animations by the sign of vertical velocity and applies air
 * steering. Landing plays Jump_01, and the animation handler moves to Idle only when that fade-in
 * completes, so landing and leaving the state happen in two separate callbacks.
 */
using DragonBones;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using GameplayCore.Managers;
using UnityEngine;

namespace GameplayCore.BaseModels.Warrior.BasicBehaviour
{
    /// <summary>
    /// The fly state of ABasePlayer
    /// </summary>
    internal class Fly : ABaseBehaviour
    {
        /// <summary>
        /// Check is character falling down
        /// </summary>
        private bool _isFalling;

        /// <summary>
        /// Check is character back on the ground
        /// </summary>
        private bool _isGrounded;

        /// <summary>
        /// Create the Fly State
        /// </summary>
        public Fly(ABasePlayer item) : base(item)
        {
        }

        /// <summary>
        /// Mirrors Enabled: the ground listener is removed under the same owner-or-bot test that
        /// decided whether it was added.
        /// </summary>
        public override void Disabled()
        {
            //--Clean Animation
            StateOwner.BodyWarrior.RemoveEventListener(EventObject.FADE_IN_COMPLETE, DragonBone_animationEventHandler);
            StateOwner.BodyWarrior.RemoveEventListener(EventObject.FADE_OUT_COMPLETE, DragonBone_animationEventHandler);

            //--Clean State
            if (StateOwner.photonView != null && StateOwner.photonView.isMine || StateOwner.IsBotObject)
                StateOwner.GroundChecker.RemoveEventListener(OnEventHandler);
        }

        /// <summary>
        /// Both flags reset on each entry, so a grounded flag left over from an earlier flight
        /// cannot freeze this one.
        /// </summary>
        public override void Enabled()
        {
            //--Init
            _isGrounded = _isFalling = false;

            //--Animation
            StateOwner.BodyWarrior.AddEventListener(EventObject.FADE_IN_COMPLETE, DragonBone_animationEventHandler);
            StateOwner.BodyWarrior.AddEventListener(EventObject.FADE_OUT_COMPLETE, DragonBone_animationEventHandler);
            StateOwner.BodyWarrior.animation.FadeIn("Jump_02");

            // Operator precedence makes this (owned view) or bot. Remote copies only animate and
            // leave through RPC_Idle.
            if (StateOwner.photonView != null && StateOwner.photonView.isMine || StateOwner.IsBotObject)
            {
                //--Ready to Receive
                StateOwner.GroundChecker.AddEventListener(OnEventHandler);

                // A non-bot only reaches this line through the owned-view branch, so photonView is
                // non-null here.
                if (!StateOwner.IsBotObject)
                    StateOwner.photonView.RPC("PunRPCCall_BasePlayer_SetState", PhotonTargets.Others,
                        BasePlayerStates.Fly);
            }
        }

        /// <summary>
        /// Fly takes no data, and entering it with a pack throws.
        /// </summary>
        public override void Enabled(Pack data)
        {
            throw new System.NotImplementedException();
        }

        public override void OnFixedUpdate(float inputHorizontalValue, float inputVerticalValue)
        {
            //--Helper
            base.OnFixedUpdate(inputHorizontalValue, inputVerticalValue);

            // Once landed, animation swaps and steering stop while the Jump_01 fade-in runs out.
            if (_isGrounded) return;

            /* Animation Handle */
            if (StateOwner.RigBody2D.velocity.y > 0f && _isFalling)
            {
                // Rising again after a fall returns to the rising loop. _isFalling makes each swap
                // fire once per change of direction.
                _isFalling = false;
                StateOwner.BodyWarrior.animation.FadeIn("Jump_02", 0.1f, 0);
            }

            /* Falling Detection. */
            if (StateOwner.RigBody2D.velocity.y < 0f && !_isFalling)
            {
                _isFalling = true;
                StateOwner.BodyWarrior.animation.FadeIn("Jump_03", 0.1f, 0);
            }

            // A vertical velocity of exactly zero counts as landing: the handler is called
            // directly with a null sender, as if the checker had fired.
            if (StateOwner.RigBody2D.velocity.y == 0)
            {
                OnEventHandler(null, new ERespond(DispatchedType.Checkers_OnGroundTriggerEnter, null));
            }

            /* Control character when falling */
            if (!StateOwner.JetPack.UseJetPack && inputHorizontalValue != 0f)
            {
                // Normalizing (x, 0) keeps only the sign, so input 0.3 or 1 both push with (15,
                // 0). This is skipped while the jetpack is in use.
                StateOwner.RigBody2D.AddRelativeForce(new Vector2(inputHorizontalValue, 0f).normalized * 15f);
                SyncRigRPC();
            }
        }

        /// <summary>
        /// Events are handled in here
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                // Setting _isGrounded halts further step work. The Jump_01 fade-in started here is
                // what DragonBone_animationEventHandler waits for before going Idle.
                case DispatchedType.Checkers_OnGroundTriggerEnter:
                    //--To next process
                    _isGrounded = true;
                    StateOwner.BodyWarrior.animation.FadeIn("Jump_01", 0.1f, 0);
                    SingletonMonoBehaviour<SoundManager>.Instance
                        .PlaySound(SoundCollection.FootStep_Grass, StateOwner.transform.position);
                    break;
            }
        }

        private void DragonBone_animationEventHandler(string type, EventObject eventObject)
        {
            switch (type)
            {
                // Startup Animation
                case EventObject.FADE_IN_COMPLETE:
                    switch (eventObject.animationState.name)
                    {
                        case "Jump_01":
                            GotoState<Idle>();
                            break;
                    }

                    break;

                // EndUp Animation
                case EventObject.FADE_OUT_COMPLETE:
                    break;
            }
        }

        /// <summary>
        /// Remote copies leave Fly only when the owner announces Idle.
        /// </summary>
        public override void RPC_Idle()
        {
            GotoState<Idle>();
        }
    }
}
