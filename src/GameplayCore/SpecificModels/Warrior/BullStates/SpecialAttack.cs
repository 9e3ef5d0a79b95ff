/*
 * Bull warrior state for a special-attack dash. On enable it makes the owner invulnerable, swaps
 * the normal collider for the special-attack collider, turns the body toward the aim direction and
 * switches off gravity. Once that turn finishes, the locally owned copy pushes the body along the
 * direction every physics step. This goes on until a time limit runs out or the body hits ground
 * or an enemy dynamic object, and then the state goes to DefaultBehaviour. Disabled turns the body
 * back, restores the colliders and gravity, and on the owner runs the end callback. All handlers
 * share _flag_readyToFly as a gate.
 */
using System.Linq;
using GameplayCore.BaseModels.GameObj;
using DragonBones;
using GameplayCore.BaseModels.Warrior;
using eSavca.Observer;
using eSavca.Reference;
using eSavca.Utils;
using GameplayCore.Managers;
using UnityEngine;

namespace GameplayCore.SpecificModels.Warrior.BullStates
{
    class SpecialAttack : ABullState
    {
        private readonly System.Action _specialEndAction;
        bool _photonIsMine = true;
        float _rigMass = 1f;
        private Vector2 _directionFly;


        /// <summary>
        /// Stores the end callback and the ownership flag, then sets up the special-attack collider
        /// so it starts switched off and does not collide with other players.
        /// </summary>
        public SpecialAttack(Bull item, System.Action specialAttackEndAction, bool isMine, Ref<Collider2D> refSpecColl2D) : base(item)
        {
            this._specialEndAction = specialAttackEndAction;
            _photonIsMine = isMine;
            this._rigMass = StateOwner.RigBody2D.mass;

            // Walks the owner's direct children in order, writing each child's Collider2D (null if
            // it has none) into refSpecColl2D. It stops at the first point where the owner's
            // SpecialAttackColl2D is non-null.
            var children = StateOwner.transform.Cast<Transform>().Select(child => child.gameObject).ToList();
            foreach (GameObject obj in children)
            {
                refSpecColl2D.Value = obj.GetComponent<Collider2D>();
                if (StateOwner.SpecialAttackColl2D != null)
                {
                    // The special collider stays off until Enabled(Pack) turns it on for the dash.
                    StateOwner.SpecialAttackColl2D.enabled = false;
                    // Makes each warrior in RpcPlayers pass through this special collider, through
                    // both its normal collider and, for bulls, its own special collider.
                    LevelManager.Instance.Game.RpcPlayers.Each((warrior, count) =>
                    {
                        Physics2D.IgnoreCollision(warrior.Coll2D, StateOwner.SpecialAttackColl2D);
                        Bull colPl = warrior as Bull;
                        if (colPl != null)
                        {
                            Physics2D.IgnoreCollision(colPl.SpecialAttackColl2D, StateOwner.SpecialAttackColl2D);
                        }
                    });
                    // When this bull is not owned locally, the local player's warrior (MyWarrion)
                    // gets the same ignores. A null MyWarrion is skipped.
                    if (!StateOwner.photonView.isMine)
                    {
                        var myWarrior = LevelManager.Instance.Game.MyWarrion;
                        if (myWarrior != null)
                        {
                            Physics2D.IgnoreCollision(myWarrior.Coll2D, StateOwner.SpecialAttackColl2D);
                            Bull colPl = myWarrior as Bull;
                            if (colPl != null)
                            {
                                Physics2D.IgnoreCollision(colPl.SpecialAttackColl2D, StateOwner.SpecialAttackColl2D);
                            }
                        }
                    }

                    break;
                }
            }
        }


        /// <summary>
        /// Clears the ready flag first, so the per-frame, physics and hit handlers stop acting at
        /// once. It then restores gravity and tweens the body's z rotation back to 0 over 0.1 s.
        /// </summary>
        public override void Disabled()
        {
            _flag_readyToFly = false;
            StateOwner.RigBody2D.gravityScale = 1f;

            iTween.ValueTo(StateOwner.BodyToTurn.gameObject,
                iTween.Hash("from", StateOwner.BodyToTurn.transform.localEulerAngles.z,
                "to", 0f,
                "time", 0.1f,
                "easetype", iTween.EaseType.easeOutBack,
                "onupdate", (System.Action<object>)((object val) =>
                {
                    StateOwner.BodyToTurn.transform.localEulerAngles = new Vector3(0, 0, (float)val);
                }),
                "oncomplete", (System.Action<object>)(val =>
                {
                    // Colliders and invulnerability are restored only when the return tween
                    // completes, so the owner stays Undestructible for those 0.1 s. The end
                    // callback runs only on the owning client.
                    if (StateOwner.SpecialAttackColl2D != null)
                    {
                        StateOwner.Coll2D.enabled = true;
                        StateOwner.SpecialAttackColl2D.enabled = false;
                    }

                    if (this._photonIsMine)
                    {
                        _specialEndAction();
                    }
                    StateOwner.Undestructible = false;
                })));
        }

        public override void Enabled()
        {
        }

        /// <summary>
        /// Expects data.Parameters[0] to be a boxed Vector2 aim direction. The body does not move
        /// here; motion starts only after the turn tween sets _flag_readyToFly.
        /// </summary>
        public override void Enabled(Pack data)
        {
            // Invulnerability stays on until the tween started in Disabled completes.
            StateOwner.Undestructible = true;
            if (_photonIsMine)
            {
                StateOwner.SpecialAttackHeadTrigger.SetActive(true);
            }
            _timeFly = 0f;
            if (StateOwner.SpecialAttackColl2D != null)
            {
                StateOwner.Coll2D.enabled = false;
                StateOwner.SpecialAttackColl2D.enabled = true;
            }
            Vector2 direction = (Vector2)data.Parameters[0];
            // Mirrors x to the facing side. For example, facing Right with aim (-0.5, 0.5) becomes
            // (0.5, 0.5), so the bull never dashes backwards.
            if ((direction.x < 0 && StateOwner.Direction == MovingDirection.Right) || (direction.x > 0 && StateOwner.Direction == MovingDirection.Left))
                direction.x *= -1;
            // The 90 degrees are subtracted so that straight up (0,1) gives 0. Aim (1,0) gives -90
            // and (-1,0) gives 90.
            float rotateAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;
            // A zero direction gives Atan2(0,0) = 0, so -90 (pointing right). A bull facing Left
            // is turned to 90 instead.
            if (direction == Vector2.zero && StateOwner.Direction == MovingDirection.Left)
            {
                rotateAngle = 90;
            }
            // Repeats the collision ignores on each activation. Ownership here is taken from
            // _photonIsMine, not from photonView.
            if (StateOwner.SpecialAttackColl2D != null)
            {
				LevelManager.Instance.Game.RpcPlayers.Each((warrior, count) =>
                {
					Physics2D.IgnoreCollision(warrior.Coll2D, StateOwner.SpecialAttackColl2D);
                    Bull colPl = warrior as Bull;
                    if (colPl != null)
                    {
                        Physics2D.IgnoreCollision(colPl.SpecialAttackColl2D, StateOwner.SpecialAttackColl2D);
                    }
                });

                if(!_photonIsMine)
                {
                    var myWarrior = LevelManager.Instance.Game.MyWarrion;
                    if( myWarrior != null )
                    {
                        Physics2D.IgnoreCollision(myWarrior.Coll2D, StateOwner.SpecialAttackColl2D);
                        Bull colPl = myWarrior as Bull;
                        if (colPl != null)
                        {
                            Physics2D.IgnoreCollision(colPl.SpecialAttackColl2D, StateOwner.SpecialAttackColl2D);
                        }
                    }
                }
            }
            // Starts the jump animation, then turns the body after a 0.05 s delay over 0.05 s.
            // Only when that turn completes does the dash become active and the special-attack
            // animation start.
            StateOwner.BodyWarrior.animation.FadeIn("Jump_01", 0.05f, 0);
            iTween.ValueTo(StateOwner.BodyToTurn.gameObject,
                iTween.Hash("from", 0f,
                "to", rotateAngle,
                "delay", 0.05f,
                "time", 0.05f,
                "easetype", iTween.EaseType.easeOutBack,
                "onupdate", (System.Action<object>)((object val) =>
                {
                    StateOwner.BodyToTurn.transform.localEulerAngles = new Vector3(0, 0, (float)val);
                }),
                "oncomplete", (System.Action<object>)((val) =>
                    {
                        _flag_readyToFly = true;
                        StateOwner.BodyWarrior.animation.FadeIn("SpecialAttack_01", 0.1f, 0);
                    })));
            // A zero aim falls back to a unit vector along the facing direction, so normalized is
            // never taken of a zero vector in OnFixedUpdate.
            this._directionFly = direction;
            if (_directionFly == Vector2.zero)
            {
                _directionFly = StateOwner.Direction == MovingDirection.Left ? Vector2.left : Vector2.right;
            }
            if ((_directionFly.x < 0 && StateOwner.Direction == MovingDirection.Right) || (_directionFly.x > 0 && StateOwner.Direction == MovingDirection.Left))
            {
                _directionFly.x *= -1;
            }

            // With gravity off, the impulses give a straight path. Disabled sets the scale back to
            // 1.
            StateOwner.RigBody2D.gravityScale = 0f;

            //? Add Effect
            StateOwner.SpecialAttackEffectEmit(true);
        }

        /// <summary>
        /// On the owner only, adds an impulse of magnitude 2 along the direction every physics
        /// step, so speed keeps growing during the dash. It then syncs the rigidbody to the
        /// network.
        /// </summary>
        public override void OnFixedUpdate(Ref<Vector2> leftJoystick, Ref<Vector2> rightJoystick)
        {
            if( !_flag_readyToFly || !_photonIsMine )
                return;
            StateOwner.RigBody2D.AddForce(_directionFly.normalized * 2f, ForceMode2D.Impulse);
            StateOwner.RPC_SyncRigBody2D();
        }

        /// <summary>
        /// Set only by the completed turn tween in Enabled(Pack) and cleared in Disabled. While
        /// false, no force, timing or hit logic runs.
        /// </summary>
        private bool _flag_readyToFly; 
        private float _timeFly;

        /// <summary>
        /// Counts time only while the dash is active on the owner. When it reaches
        /// Settings.PLAYER_SpecialAttack_Time it resets to 0 and leaves the state.
        /// </summary>
        public override void OnFrameUpdate()
        {
            if( !_flag_readyToFly || !_photonIsMine )
                return;
            _timeFly += Time.deltaTime;
            if (_timeFly >= Settings.PLAYER_SpecialAttack_Time)
            {
                _timeFly = 0f;
                this.ExitSpecialAttack();
            }
        }

        /// <summary>
        /// On the owner during an active dash: ground ends the dash, while the owner's own family,
        /// objects that are not ADynamicObject, and ammunition are ignored. Any other dynamic
        /// object is told it was hit by the owner before the dash ends.
        /// </summary>
        public override void OnHitSomething(ATypedObject obj)
        {
            if (!_flag_readyToFly || !_photonIsMine)
                return;
            if (obj == null)
                return;
            if (obj.FamilyID == Settings.FamilyID_Ground)
            {
                // The exit goes through a coroutine from Utils.FramedMethod instead of a direct
                // call from inside the hit callback.
                StateOwner.StartCoroutine(Utils.Utils.FramedMethod(() =>
                {
                    ExitSpecialAttack();
                }));
                return;
            }
            if (obj.FamilyID == StateOwner.FamilyID)
                return;
            ADynamicObject dynamObj = obj as ADynamicObject;
            if (dynamObj == null)
                return;
            if (dynamObj is GameplayCore.BaseModels.Ammunition.ABaseAmmo)
                return; //If It Is -> Neutral
            dynamObj.CurrentState.OnHitDetected(StateOwner);
            StateOwner.StartCoroutine(Utils.Utils.FramedMethod(() =>
            {
                ExitSpecialAttack();
            }));
        }

        /// <summary>
        /// Every exit path (timeout, ground, enemy hit) goes through here to DefaultBehaviour.
        /// </summary>
        public override void ExitSpecialAttack()
        {
            GotoState<DefaultBehaviour>();
        }
    }
}
