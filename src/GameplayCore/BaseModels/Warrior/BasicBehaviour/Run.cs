/*
 * Ground running state that sets the rigidbody velocity directly from horizontal input and the run
 * speed. Entering with data can hold back the real start until an axe attack loop finishes. That
 * held-back action registers the ground listener, announces Run and sets the initial direction on
 * the owner or a bot. Each physics step applies velocity, then checks for stopping, jumping and
 * leaving the ground, in that order. The run animation's playback speed follows movement and
 * facing and is sent to other clients, which apply it through RPC_AnimSpeedSet.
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
    /// The walk state of ABasePlayer
    /// </summary>
    internal class Run : ABaseBehaviour
    {
        /// <summary>
        /// To move at any speed is considered as directional movement, this value helps keep character motion fixed.
        /// </summary>
        private const float NORMALIZE_MOVE_SPEED = 0.03f;

        /// <summary>
        /// Max value of move speed
        /// </summary>
        private const float MAX_MOVE_SPEED_FRONT = 0.042f;

        /// <summary>
        /// Max value of move speed back
        /// </summary>
        private const float MAX_MOVE_SPEED_BACK = 0.03f;

        /// <summary>
        /// To prevent unnecessary calls when moving character left to right and vice versa
        /// </summary>
        private bool _positiveMoving = true;

        /// <summary>
        /// An action variable that is defined which plays run animation
        /// </summary>
        private Action _actionRun;

        /// <summary>
        /// A referenced variable to get character's moving speed
        /// </summary>
        private readonly Ref<float> _speedRun;

        /// <summary>
        /// A directional movement value of character
        /// </summary>
        private Vector2 _directionRun = Vector2.zero;

        /// <summary>
        /// An animation state object to control animation
        /// </summary>
        private DragonBones.AnimationState _runState;

        /// <summary>
        /// The facing seen at the last animation adjustment. When it differs from
        /// StateOwner.Direction, the run timeScale is recomputed.
        /// </summary>
        private MovingDirection _currDirection = MovingDirection.Right;
        /// <summary>
        /// Footstep loop object, created on each entry and destroyed in Disabled.
        /// </summary>
        private GameObject _soundRunFX;

        private Vector2 _oldRigPos;
        private Vector2 _newRigPos;

        /// <summary>
        /// Create Walk State
        /// </summary>
        /// <param name="item"></param>
        /// <param name="speedRun"></param>
        public Run(ABasePlayer item, Ref<float> speedRun) : base(item)
        {
            // The speed is read through _speedRun.Value at each use rather than being stored here.
            _speedRun = speedRun;
        }

        public override void Disabled()
        {
            // This also removes the held-back start listener, in case the state ends before the
            // attack loop finishes.
            StateOwner.BodyWarrior.RemoveEventListener(EventObject.LOOP_COMPLETE, DragonBone_animationEventHandler);

            //--Clean State
            if (StateOwner.IsBotObject || StateOwner.photonView.isMine) StateOwner.GroundChecker.RemoveEventListener(OnEventHandler);
            // Setting Unknown makes the next entry's first RunOnTheGround call see a facing change
            // and recompute timeScale, unless Direction itself is Unknown.
            _currDirection = MovingDirection.Unknown;

            //--Clear Fx
            if (_soundRunFX != null)
            {
                UnityEngine.Object.Destroy(_soundRunFX);
                _soundRunFX = null;
            }
        }

        /// <summary>
        /// Entering without data only starts the animation and the sound. It neither registers the
        /// ground listener nor announces Run.
        /// </summary>
        public override void Enabled()
        {
            //--Animation
            _runState = StateOwner.BodyWarrior.animation.FadeIn("Run_01");

            AddSoundEffect();
        }

        public override void Enabled(Pack data)
        {
            // The start action is shared by the immediate path and the attack-loop handler. It
            // casts the first pack parameter to the float horizontal input, which is how Idle
            // packs it.
            _actionRun = () =>
            {
                _runState = StateOwner.BodyWarrior.animation.FadeIn("Run_01", 0f, 0);

                //--Ready to Receive Event On Ground 
                if (StateOwner.IsBotObject || StateOwner.photonView.isMine)
                {
                    //--Ready
                    StateOwner.GroundChecker.AddEventListener(OnEventHandler);

                    if (StateOwner.photonView != null)
                        StateOwner.photonView.RPC("PunRPCCall_BasePlayer_SetState", PhotonTargets.Others,
                            BasePlayerStates.Run);

                    //--Direction RUN
                    _directionRun = new Vector2((float) ((object[]) data.Parameters)[0], 0);

                    //--Call Function RUN
                    RunOnTheGround();
                }
            };

            // While this stays null, RunOnTheGround skips animation adjustment and
            // RPC_AnimSpeedSet does nothing.
            _runState = null;
            // If the axe attack is still playing, the start waits for that animation's
            // LOOP_COMPLETE.
            if (StateOwner.BodyWarrior.animation.isPlaying &&
                StateOwner.BodyWarrior.animation.lastAnimationName == "Axe_01(attack)")
                StateOwner.BodyWarrior.AddEventListener(EventObject.LOOP_COMPLETE,
                    DragonBone_animationEventHandler);
            else
                _actionRun();

            AddSoundEffect();
        }

        /// <summary>
        /// Velocity is applied before any state check. Each state switch returns at once, and
        /// base.OnFixedUpdate runs only when the player stays grounded.
        /// </summary>
        public override void OnFixedUpdate(float inputHorizontalValue, float inputVerticalValue)
        {
            //--Direction RUN
            _directionRun.x = inputHorizontalValue;

            //--Call Function RUN
            RunOnTheGround();

            //--If Stop Run
            if (Settings.CONDITION_PlayerStopRUN(inputHorizontalValue, StateOwner.RigBody2D.velocity))
            {
                GotoState<Idle>();
                return;
            }
            else if (StateOwner.JetPack == null ||
                     (StateOwner.JetPack.CurrentState != null && StateOwner.JetPack.CurrentState.IsSleeping()) ||
                     StateOwner.JetPack.UseJetPack == false)
            {
                // The jump check is gated by the jetpack, exactly as in Idle.
                if (Settings.CONDITION_JumpFly(inputHorizontalValue, inputVerticalValue))
                {
                    GotoState<Jump>();
                    return;
                }
            }

            // The ground checker is polled here in addition to its exit event, so leaving the
            // ground is caught either way.
            if (!StateOwner.GroundChecker.CheckIfGrounded())
            {
                GotoState<Fly>();
            }
            else
            {
                //--Helper
                base.OnFixedUpdate(inputHorizontalValue, inputVerticalValue);
            }
        }

        private void DragonBone_animationEventHandler(string type, EventObject eventObject)
        {
            switch (type)
            {
                case EventObject.LOOP_COMPLETE:
                    switch (eventObject.animationState.name)
                    {
                        // The held-back start runs on every loop completion of the attack while
                        // the listener is registered.
                        case "Axe_01(attack)":
                            _actionRun();
                            break;
                    }

                    break;
            }
        }

        private void AddSoundEffect()
        {
            // The footstep loop is parented to the player at local zero, so it moves with the
            // character.
            _soundRunFX = SingletonMonoBehaviour<SoundManager>.Instance
                .CreateLoopSound(SoundCollection.FootStep_Grass, 1.5f);
            _soundRunFX.transform.SetParent(StateOwner.transform);
            _soundRunFX.transform.localPosition = Vector3.zero;
        }

        private void RunOnTheGround()
        {
            // Direction has y = 0, so normalizing gives (1, 0), (-1, 0) or zero. For example,
            // input 0.3 with speed 5 gives velocity (5, 0), and input 0 stops the body.
            StateOwner.RigBody2D.velocity = _directionRun.normalized *
                                            _speedRun
                                                .Value; // If we don't use _directionRun.normalized, The character had moved faster diagonally. 

            SyncRigRPC();

            //Animation adjustment
            bool positiveMovingNow = StateOwner.RigBody2D.velocity.x >= 0;
            // timeScale is recomputed only when the movement sign or the facing has changed, which
            // limits the RPC to changes. An x velocity of zero counts as positive.
            if (_runState != null && (positiveMovingNow != _positiveMoving || _currDirection != StateOwner.Direction))
            {
                // move_force is 1 when moving the way the character faces and -1 when moving
                // against it, which plays the run cycle backwards. For example, facing Right with
                // velocity x of -5 gives -1. Any other Direction keeps 1.
                var move_force = 1f;
                if (StateOwner.Direction == MovingDirection.Left)
                {
                    move_force = -1f;
                    move_force = !positiveMovingNow ? 1.0f : move_force;
                }

                if (StateOwner.Direction == MovingDirection.Right)
                {
                    move_force = -1f;
                    move_force = positiveMovingNow ? 1f : move_force;
                }

                _positiveMoving = positiveMovingNow;
                _currDirection = StateOwner.Direction;

                // Playback speed grows with run speed: a speed of 5 gives a timeScale of 1 or -1.
                _runState.timeScale = move_force * 0.2f * _speedRun.Value;

                if (StateOwner.photonView != null)
                    StateOwner.photonView.RPC("PunRPCCall_BasePlayer_AnimationAdjustSpeed", PhotonTargets.Others,
                        _runState.timeScale);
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
                // Leaving the ground while running leads to Fly.
                case DispatchedType.Checkers_OnGroundTriggerExit:
                    GotoState<Fly>();
                    break;
            }
        }

        public override void RPC_Idle()
        {
            GotoState<Idle>();
        }

        public override void RPC_Fly()
        {
            GotoState<Fly>();
        }

        public override void RPC_Jump()
        {
            GotoState<Jump>();
        }

        /// <summary>
        /// Applies the owner's timeScale on remote copies. Nothing happens until the run animation
        /// has started.
        /// </summary>
        public override void RPC_AnimSpeedSet(float animSpeed)
        {
            if (_runState != null) _runState.timeScale = animSpeed;
        }
    }
}
