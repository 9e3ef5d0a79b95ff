/*
 * Bull warrior states: a frame update, a fixed update given both joysticks by Ref, hits, a
 * directed special attack and its exit, and editor gizmos.
 */
using eSavca.Reference;
using eSavca.StateMachine;
using GameplayCore.BaseModels.GameObj;
using UnityEngine;

namespace GameplayCore.SpecificModels.Warrior.BullStates
{
    public interface IBullState : IBaseState
    {
        void OnFrameUpdate();
        void OnFixedUpdate(Ref<Vector2> leftJoystick, Ref<Vector2> rightJoystick);
        void OnHitSomething(ATypedObject obj);
        void DoSpecialAttack(Vector2 direction);
        void ExitSpecialAttack();
        void Editor_OnDrawGizmos();
    }
}
