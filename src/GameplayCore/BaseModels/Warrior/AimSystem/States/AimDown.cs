/*
 * Handles negative aim values by weighting the "Aim_down" animation and hands any value of 0 or
 * above to AimUp.
 */
namespace GameplayCore.BaseModels.Warrior.AimSystem.States
{
    internal class AimDown : AAimBasicState
    {
        public AimDown(AimController item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            // Fades in over 0.01 s in the "aim" group at weight 0, so the pose stays neutral until
            // the first joystick value arrives.
            AimState = StateOwner.BodyArmature.animation.FadeIn("Aim_down", 0.01f, 1, 0, "aim", DragonBones.AnimationFadeOutMode.SameGroup);
            AimState.weight = 0f;
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override bool OnChangeJoystickValue(float verticalJoystickValue)
        {
            // Zero counts as up, so exactly 0 always switches to AimUp.
            return OnChangeJoystickValue_Action(verticalJoystickValue,
                (verVal) => { return verVal >= 0f; },
                () => { GotoState<AimUp>(); });
        }
    }
}
