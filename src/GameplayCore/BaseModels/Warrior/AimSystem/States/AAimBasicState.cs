/*
 * Shared base for the two aim states. It turns an aim value into the weight of that state's aiming
 * animation and hands a state switch to the subclass when the value's sign belongs to the other
 * state.
 */
using eSavca.StateMachine;
using System;

namespace GameplayCore.BaseModels.Warrior.AimSystem.States
{
    public abstract class AAimBasicState : ABaseState<AimController, AAimBasicState, IAimBasicState>, IAimBasicState
    {
        protected DragonBones.AnimationState AimState;
        /// <summary>
        /// Last value applied as weight; each state instance keeps its own copy.
        /// </summary>
        private float _remLastValue;
        public AAimBasicState(AimController item) : base(item)
        {
        }

        public virtual bool OnChangeJoystickValue(float verticalJoystickValue)
        {
            return false;
        }

        /// <param name="conditionSwap">return TRUE - change state</param>
        protected bool OnChangeJoystickValue_Action(float verticalJoystickValue, Func<float, bool> conditionSwap, Action actionExecution)
        {
            if (_remLastValue == verticalJoystickValue)
            {
                return false;
            }

            if (conditionSwap.Invoke(verticalJoystickValue))
            {
                actionExecution.Invoke();
                return false;
            }
            else
            {
                _remLastValue = verticalJoystickValue;
                if (verticalJoystickValue > Settings.DeltaHandsRestriction.x)
                {
                    verticalJoystickValue = Settings.DeltaHandsRestriction.x;
                }
                if (verticalJoystickValue < Settings.DeltaHandsRestriction.y)
                {
                    verticalJoystickValue = Settings.DeltaHandsRestriction.y;
                }
                AimState.weight = UnityEngine.Mathf.Abs(verticalJoystickValue);
                return true;
            }
        }

        public virtual void Editor_OnDrawGizmos()
        {
        }
    }
}
