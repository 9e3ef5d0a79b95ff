/*
 * Resting attack state: loops the "Idle" animation in the "attack" group and leaves for Shot,
 * MeleeAttack or SpecialAttack as those events arrive.
 */
using eSavca.Observer;

namespace GameplayCore.BaseModels.Warrior.AttackSystem.States
{
    internal class Idle : AAttackBasicState
    {

        public Idle(AttackController item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            StateOwner.BodyArmature.animation.FadeIn("Idle", -1f, -1, 0, "attack", DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        }

        public override void Enabled(Pack data)
        {
            // Reads element 0 of the pack as the fade-in time. When entered from Shot, the pack is
            // the one built in DoShot below, so that value is the gun's kick-back force.
            float fadeInTime = (float)((object[])data.Parameters)[0];
            StateOwner.BodyArmature.animation.FadeIn("Idle", fadeInTime, -1, 0, "attack", DragonBones.AnimationFadeOutMode.SameLayerAndGroup);
        }

        public override void DoMeleeAttack()
        {
            GotoState<MeleeAttack>();
        }

        public override void DoSpecialAttack()
        {
            GotoState<SpecialAttack>();
        }

        public override void DoShot(float recoilForce)
        {
            // Wraps the kick-back force in a pack that Shot receives and later passes back here.
            GotoState<Shot>(new eSavca.Observer.Pack() { Parameters = new object[] { recoilForce } });
        }
    }
}
