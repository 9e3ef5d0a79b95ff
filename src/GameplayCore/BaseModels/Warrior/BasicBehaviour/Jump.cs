/*
 * Jump state whose take-off and landing are driven by animation events. On entry it fades in
 * Jump_01. The first time that fade-in completes, the owning client or a bot applies the upward
 * impulse and marks the jump as airborne, and every copy then loops Jump_02. Each physics step
 * switches to the falling animation once vertical velocity turns negative, and applies air
 * steering. On landing, Jump_01 is replayed. Its next fade-in completion, now with _inAir set,
 * moves the player to Idle.
 */
using System;
using DragonBones;
using eSavca.Observer;
using eSavca.Reference;
using eSavca.Utils.Singletons;
using GameplayCore.Managers;
using UnityEngine;

namespace GameplayCore.BaseModels.Warrior.BasicBehaviour
{
    /// <summary>
    /// The jump state of ABasePlayer
    /// </summary>
    internal class Jump : ABaseBehaviour
    {
        /// <summary>
        /// _inAir flips once the impulse is applied, which makes the next Jump_01 fade-in count as
        /// landing. It is never set on remote copies.
        /// </summary>
        private bool _inAir;
        /// <summary>
        /// Keeps the falling animation from being restarted on every step.
        /// </summary>
        private bool _isFalling;

        /// <summary>
        /// Create the Jump State
        /// </summary>
        public Jump(ABasePlayer item) : base(item)
        {
        }

        public override void Disabled()
        {
            //--Clean Animation
            StateOwner.BodyWarrior.RemoveEventListener(EventObject.FADE_IN_COMPLETE, DragonBone_animationEventHandler);
            StateOwner.BodyWarrior.RemoveEventListener(EventObject.FADE_OUT_COMPLETE, DragonBone_animationEventHandler);

            //--Clean State
            if (StateOwner.IsBotObject || StateOwner.photonView.isMine) StateOwner.GroundChecker.RemoveEventListener(OnEventHandler);
        }

        /// <summary>
        /// The flags reset on each entry, so a new jump starts with take-off, not landing.
        /// </summary>
        public override void Enabled()
        {
            //--Init
            _inAir = false;
            _isFalling = false;

            //--Animation
            StateOwner.BodyWarrior.AddEventListener(EventObject.FADE_IN_COMPLETE, DragonBone_animationEventHandler);
            StateOwner.BodyWarrior.AddEventListener(EventObject.FADE_OUT_COMPLETE, DragonBone_animationEventHandler);
            // Jump_01 is faded into the "normal" group, fading out other animations in the same
            // layer and group.
            StateOwner.BodyWarrior.animation.FadeIn("Jump_01", 0.1f, -1, 0,
                "normal", AnimationFadeOutMode.SameLayerAndGroup);


            //--Ready to Receive
            if (StateOwner.IsBotObject || StateOwner.photonView.isMine)
            {
                // Only the owner or a bot reacts to ground contact. Remote copies leave through
                // RPC_Idle.
                StateOwner.GroundChecker.AddEventListener(OnEventHandler);

                if (StateOwner.photonView != null)
                    StateOwner.photonView.RPC("PunRPCCall_BasePlayer_SetState", PhotonTargets.Others,
                        BasePlayerStates.Jump);
            }
        }

        /// <summary>
        /// Jump takes no data, and entering it with a pack throws.
        /// </summary>
        public override void Enabled(Pack data)
        {
            throw new System.NotImplementedException();
        }

        public override void OnFixedUpdate(float inputHorizontalValue, float inputVerticalValue)
        {
            base.OnFixedUpdate(inputHorizontalValue, inputVerticalValue);

            /* Animation Handle */
            if (StateOwner.RigBody2D.velocity.y < 0 && _inAir && !_isFalling)
            {
                // Falling Animation
                _isFalling = true;
                // This needs _inAir, so remote copies, where it stays false, never switch to the
                // falling animation here.
                StateOwner.BodyWarrior.animation.FadeIn("Jump_02", 0.1f, 0);
            }

            /* Control character when jumping */
            if (inputHorizontalValue != 0f)
            {
                // Unlike Fly, steering here ignores the jetpack. The force is (15, 0) or (-15, 0)
                // depending on the sign of the input.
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
            switch ((DispatchedType) e.EnumType)
            {
                case DispatchedType.Checkers_OnGroundTriggerEnter:
                    // Replaying Jump_01 is the landing signal, and the state is left when its
                    // fade-in completes. The footstep sound plays at the player's position.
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
                            // The first completion is take-off, and any later one is landing.
                            if (!_inAir)
                            {
                                // Multiplying by mass makes the impulse change vertical velocity
                                // by PLAYER_ForceJump whatever the mass. For example, with a force
                                // setting of 10 and a mass of 2, the impulse is 20, and 20 / 2
                                // adds 10 to velocity.y.
                                if (StateOwner.IsBotObject || StateOwner.photonView.isMine)
                                {
                                    // Jump Force
                                    StateOwner.RigBody2D.AddForce(
                                        new Vector2(0f, Settings.PLAYER_ForceJump * StateOwner.RigBody2D.mass),
                                        ForceMode2D.Impulse);
                                    _inAir = true;
                                    SyncRigRPC();
                                }

                                // Stay loop animation.
                                StateOwner.BodyWarrior.animation.FadeIn("Jump_02");
                            }
                            else
                            {
                                // Reached when the Jump_01 fade-in started by the landing handler
                                // completes.
                                MoveOutState();
                            }

                            break;
                    }

                    break;

                // EndUp Animation
                case EventObject.FADE_OUT_COMPLETE:
                    break;
            }
        }

        private void MoveOutState()
        {
            GotoState<Idle>();
        }

        /// <summary>
        /// Remote copies leave Jump only through this announcement.
        /// </summary>
        public override void RPC_Idle()
        {
            GotoState<Idle>();
        }
    }
}
