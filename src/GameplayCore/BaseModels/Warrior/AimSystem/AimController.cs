/*
 * Turns joystick or auto-aim directions into one aim value from -1 to 1 and feeds it to a
 * two-state machine, AimUp and AimDown, that sets the weight of the arm-aiming animation on the
 * body armature. Init must run first: it links the two states to each other and enables AimUp.
 * OnSyncUpdate folds the direction into that range and either pushes it straight to the current
 * state (auto-aim calls) or tweens toward it over 0.15 s. AutoAiming picks the nearest enemy in
 * front with a clear ray, aims at it through OnSyncUpdate, then sets _IgnoreNextSync so the next
 * joystick call only records its values.
 */
using eSavca.StateMachine;
using GameplayCore.BaseModels.Warrior.AimSystem.States;
using System.Collections.Generic;
using UnityEngine;

namespace GameplayCore.BaseModels.Warrior.AimSystem
{
    public class AimController : MonoBehaviour, IStateObject<IAimBasicState>
    {
        /// <summary>
        /// Set after AutoAiming locks onto a target; the next OnSyncUpdate just stores its pair and
        /// returns false, and AutoAiming clears it again on entry.
        /// </summary>
        private bool _IgnoreNextSync;
        private DragonBones.UnityArmatureComponent _bodyArmature;
        /// <summary>
        /// Last joystick pair seen; OnSyncUpdate does nothing when the incoming pair equals it, and
        /// AimingPosValue reports it.
        /// </summary>
        private float _remHorVal;
        private float _remVertVal;
        /// <summary>
        /// Last value the tween handed to the state; each new tween starts from here, so aim moves
        /// on from its current pose instead of jumping.
        /// </summary>
        private float _remAng;
        private int _autoAimDelay;

        protected internal DragonBones.UnityArmatureComponent BodyArmature
        {
            get { return _bodyArmature; }
        }

        /// <summary>
        /// Both states share one controller and list only each other as targets, so aim can only
        /// flip between up and down; AimUp is the starting state.
        /// </summary>
        public void Init(DragonBones.UnityArmatureComponent bodyArmature)
        {
            _bodyArmature = bodyArmature;
            AimUp up = new AimUp(this);
            AimDown down = new AimDown(this);

            up.AvailableStates = new AAimBasicState[] { down };
            down.AvailableStates = new AAimBasicState[] { up };

            _currState = up;
            _currState.Enable();
        }

        private IAimBasicState _currState, _prevState;

        /// <summary>
        /// Returns false when the call is swallowed by _IgnoreNextSync, when no state is set, or
        /// when the pair is unchanged. The ignore check runs before the null-state check, so it
        /// still consumes the flag before Init.
        /// </summary>
        public bool OnSyncUpdate(float horJoystickValue, float verticalJoystickValue, bool syncCallFromAimCtrl = false)
        {
            if (_IgnoreNextSync)
            {
                _remHorVal = horJoystickValue;
                _remVertVal = verticalJoystickValue;
                _IgnoreNextSync = false;
                return false;
            }
            if (_currState != null)
            {
                if (_remHorVal != horJoystickValue || _remVertVal != verticalJoystickValue)
                {
                    _remHorVal = horJoystickValue;
                    _remVertVal = verticalJoystickValue;
                    // Example: pair (-1, 1) gives 135 degrees, folded to 180 - 135 = 45, then 45 /
                    // 90 = 0.5. Folding mirrors left-pointing input onto the right half, so the
                    // value is always in [-1, 1] and only its sign and size matter. A (0, 0) pair
                    // gives 0.
                    float joyVal = Mathf.Atan2(verticalJoystickValue, horJoystickValue) * Mathf.Rad2Deg;
                    if (joyVal > 90) { joyVal = 180 - joyVal; }
                    if (joyVal < -90) { joyVal = -180 - joyVal; }
                    joyVal = joyVal / 90f;
                    bool reslt = true;
                    if (syncCallFromAimCtrl)
                    {
                        // The first call, nudged by 0.001, may make the state switch and gives the
                        // result. The second call carries the exact value, which differs from the
                        // nudged one, so the repeat-value check in OnChangeJoystickValue_Action
                        // does not drop it.
                        joyVal = joyVal + 0.001f;
                        reslt = _currState.OnChangeJoystickValue(joyVal);

                        joyVal = joyVal - 0.001f;
                        _currState.OnChangeJoystickValue(joyVal);
                    }
                    else
                    {
                        // Only one tween named "aiming" should feed the state at a time; any
                        // exception from stopping it is swallowed.
                        try { iTween.StopByName("aiming"); }
                        catch (System.Exception) { }

                        float latestVal = _remAng;
                        // Linear tween from the last sent value to the new one over 0.15 s; each
                        // update stores the value and passes it to whichever state is current at
                        // that moment.
                        iTween.ValueTo(gameObject, iTween.Hash("from", latestVal, "to", joyVal, "time", 0.15f, "easetype", iTween.EaseType.linear, "name", "aiming", "onupdate", (System.Action<object>)((val) =>
                            {
                                // Called every time the animation is updated
                                _remAng = (float)val;
                                _currState.OnChangeJoystickValue(_remAng);
                            })));
                    }
                    // On the tween path this is true as soon as the tween starts, before the state
                    // has seen any value.
                    return reslt;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the OnSyncUpdate result when a target is locked and writes its direction into
        /// autoAimVector. Otherwise it resets aim to level through OnSyncUpdate(0, 0) if the move
        /// stick is active, or returns false.
        /// </summary>
        public bool AutoAiming(List<ABasePlayer> rpcPlayers, List<eSavca.Observer.Pack> botPlayers, ABasePlayer myPlayer, ref Vector2 autoAimVector, bool leftJoystickIsMoving)
        {
            _IgnoreNextSync = false;
            List<Transform> _enemiesTrans = new List<Transform>();
            eSavca.Utils.Utilities.Each<ABasePlayer>(rpcPlayers, (ABasePlayer warrior, int count) =>
            {
                if (warrior != null && warrior.CenterObj != null && warrior.FamilyID != myPlayer.FamilyID)
                {
                    _enemiesTrans.Add(warrior.CenterObj.transform);
                }
            });

            eSavca.Utils.Utilities.Each<eSavca.Observer.Pack>(botPlayers, (eSavca.Observer.Pack warrior, int count) =>
            {
                // Each bot pack carries its player at Parameters[1]; a bot is skipped when it
                // shares the family or the photon ID of myPlayer.
                ABasePlayer botWarrior = (ABasePlayer)((object[])warrior.Parameters)[1];
                if (botWarrior != null && botWarrior.CenterObj != null && botWarrior.FamilyID != myPlayer.FamilyID && botWarrior.MyPhotonID != myPlayer.MyPhotonID)
                {
                    _enemiesTrans.Add(botWarrior.CenterObj.transform);
                }
            });

            // No enemies: level the aim only while the left stick moves, so a standing player
            // keeps its pose.
            if (_enemiesTrans.Count == 0)
            {
                if (leftJoystickIsMoving) { return OnSyncUpdate(0, 0); }
                else { return false; }
            }

            Transform myTrans = myPlayer.CenterObj.transform;
            // Nearest first, so the loop locks onto the closest enemy that passes the checks
            // below.
            _enemiesTrans.Sort((Transform t1, Transform t2) =>
            {
                float dist1 = Vector3.Distance(t1.position, myTrans.position);
                float dist2 = Vector3.Distance(t2.position, myTrans.position);
                return dist1.CompareTo(dist2);
            });

            for (int i = 0; i < _enemiesTrans.Count; i++)
            {
                // Only enemies strictly ahead in the facing direction count; one at the same x is
                // skipped.
                if ((myPlayer.Direction == MovingDirection.Right && _enemiesTrans[i].position.x > myPlayer.CenterObj.transform.position.x)
                    || (myPlayer.Direction == MovingDirection.Left && _enemiesTrans[i].position.x < myPlayer.CenterObj.transform.position.x))
                {
                    Vector2 startPos = myPlayer.CenterObj.transform.position;
                    Vector2 targetPos = (_enemiesTrans[i].position - myPlayer.CenterObj.transform.position).normalized;
                    // A 50-unit ray toward the enemy. Among hits carrying ATypedObject, the first
                    // one that is not myPlayer decides the outcome: another player gives 1 (lock
                    // on), any other typed object gives 2 (blocked, try the next enemy).
                    RaycastHit2D[] hitsAll = Physics2D.RaycastAll(startPos, targetPos, 50);
                    int resultType = 0;
                    foreach (var item in hitsAll)
                    {
                        GameplayCore.BaseModels.GameObj.ATypedObject ato = item.collider.GetComponent<GameplayCore.BaseModels.GameObj.ATypedObject>();
                        if (ato != null && resultType == 0)
                        {
                            if (ato is ABasePlayer)
                            {
                                if ((ato as ABasePlayer).MyPhotonID != myPlayer.MyPhotonID)
                                {
                                    resultType = 1;
                                }
                            }
                            else
                            {
                                resultType = 2;
                            }
                        }
                    }

                    if (resultType == 1)
                    {
                        autoAimVector = targetPos;
                        // The direction goes in as a joystick pair, so OnSyncUpdate applies the
                        // same angle folding to it.
                        bool resu = OnSyncUpdate(targetPos.x, targetPos.y, true);
                        // Set after the call so the following manual OnSyncUpdate does not
                        // override the lock.
                        _IgnoreNextSync = true;
                        return resu;
                    }
                }
            }
            // No enemy ahead had a clear ray; same fallback as when there are no enemies.
            if (leftJoystickIsMoving) { return OnSyncUpdate(0, 0); }
            else { return false; }
        }

        public Vector2 AimingPosValue { get { return new Vector2(_remHorVal, _remVertVal); } }

        private void OnDrawGizmos()
        {
            if (_currState != null)
            {
                _currState.Editor_OnDrawGizmos();
            }
        }

        public IAimBasicState CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        public IAimBasicState PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }
    }
}
