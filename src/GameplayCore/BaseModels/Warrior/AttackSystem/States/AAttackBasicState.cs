/*
 * Base for the attack states, giving no-op defaults so each state reacts only to the events it
 * overrides.
 */
using eSavca.StateMachine;

namespace GameplayCore.BaseModels.Warrior.AttackSystem.States
{
    public abstract class AAttackBasicState : ABaseState<AttackController, AAttackBasicState, IAttackBasicState>, IAttackBasicState
    {
        public AAttackBasicState(AttackController item) : base(item)
        {
        }

        public virtual void DoMeleeAttack()
        {
        }

        public virtual void DoSpecialAttack()
        {
        }

        public virtual void DoShot(float recoilForce)
        {
        }

        public virtual void OnSpecialAttackEnd()
        {
        }
    }
}
