using eSavca.StateMachine;

namespace GameplayCore.BaseModels.Warrior.AttackSystem.States
{
    /// <summary>
    /// The attack animation states (Idle/Shot/MeleeAttack/SpecialAttack), as AttackController calls them.
    /// </summary>
    public interface IAttackBasicState : IBaseState
    {
        void DoMeleeAttack();
        void DoSpecialAttack();
        void DoShot(float recoilForce);
        void OnSpecialAttackEnd();
    }
}
