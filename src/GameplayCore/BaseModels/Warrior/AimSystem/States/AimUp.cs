/*
 * Handles aim values of 0 and above by weighting the "Aim_up" animation and hands negative values
 * to AimDown, which mirrors it.
 */
namespace GameplayCore.BaseModels.Warrior.AimSystem.States
{
    internal class AimUp : AAimBasicState
    {
        public AimUp(AimController item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            // Starts at weight 0 in the "aim" group; OnChangeJoystickValue_Action raises the
            // weight as values come in.
            AimState = StateOwner.BodyArmature.animation.FadeIn("Aim_up", 0.01f, 1, 0, "aim", DragonBones.AnimationFadeOutMode.SameGroup);
            AimState.weight = 0f;
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override bool OnChangeJoystickValue(float verticalJoystickValue)
        {
            // Only values below zero switch away, so 0 stays in this state.
            return OnChangeJoystickValue_Action(verticalJoystickValue,
                (verVal) => { return verVal < 0f; },
                () => { GotoState<AimDown>(); });
        }
    }
}
