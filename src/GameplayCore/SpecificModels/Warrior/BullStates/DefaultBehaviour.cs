using GameplayCore.BaseModels.GameObj;

using eSavca.Observer;

namespace GameplayCore.SpecificModels.Warrior.BullStates
{
    /// <summary>
    /// Idle state: charge visuals off, special input starts the charge.
    /// </summary>
    class DefaultBehaviour : ABullState
    {

        public DefaultBehaviour(Bull item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            StateOwner.SpecialAttackEffectEmit(false);
            StateOwner.SpecialAttackHeadTrigger.SetActive(false);
        }


        public override void DoSpecialAttack(UnityEngine.Vector2 direction)
        {
            // The aim direction travels in the Pack for SpecialAttack to read on entry.
            GotoState<SpecialAttack>(new Pack() { Parameters = new object[] { direction } });
        }
    }
}
