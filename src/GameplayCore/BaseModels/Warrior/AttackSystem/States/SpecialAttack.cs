/*
 * Holds the controller in this state, with no animation of its own, until SpecialAttackEnd is
 * called, then returns to Idle through the no-pack Enabled.
 */
using eSavca.Observer;

namespace GameplayCore.BaseModels.Warrior.AttackSystem.States
{
    internal class SpecialAttack : AAttackBasicState
    {
        public SpecialAttack(AttackController item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnSpecialAttackEnd()
        {
            GotoState<Idle>();
        }
    }
}
