using eSavca.StateMachine;
using UnityEngine;

namespace GameplayCore.SpecificModels.Other.BackgroundElements.Sky.States
{
    public abstract class ASkyBaseState : ABaseState<SkyObject, ASkyBaseState, ISkyBaseState>, ISkyBaseState
    {
        public ASkyBaseState(SkyObject item) : base(item)
        {
        }

        /// <summary>
        /// Every state drifts the object left by one unit per second, fades included.
        /// </summary>
        public virtual void OnFrameUpdate()
        {
            StateOwner.transform.Translate(Vector3.left * Time.deltaTime);
        }
    }
}
