using GameplayCore.BaseModels.GameObj;
using eSavca.Reference;
using UnityEngine;

using eSavca.StateMachine;

namespace GameplayCore.SpecificModels.Warrior.BullStates
{
    /// <summary>
    /// Base for warrior states; every hook defaults to doing nothing.
    /// </summary>
    public abstract class ABullState : ABaseState<Bull, ABullState, IBullState>, IBullState
    {
        public ABullState(Bull item) : base(item)
        {
        }
        public virtual void OnFrameUpdate()
        {
        }
        public virtual void OnFixedUpdate(Ref<Vector2> leftJoystick, Ref<Vector2> rightJoystick)
        {
        }
        public virtual void OnHitSomething(ATypedObject obj)
        {
        }

        public virtual void DoSpecialAttack(Vector2 direction)
        {
        }

        public virtual void ExitSpecialAttack()
        {
        }

        public virtual void Editor_OnDrawGizmos()
        {
            // Labels the warrior in the editor with the active state's type name.
            Settings.GizmoShow(StateOwner.transform.position + Vector3.up, GetType().Name);
        }


    }
}
