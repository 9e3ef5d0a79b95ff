/*
 * Plays the axe attack once through and returns to the state it came from; Init only lets Idle
 * lead here.
 */
using eSavca.Observer;

namespace GameplayCore.BaseModels.Warrior.AttackSystem.States
{
    internal class MeleeAttack : AAttackBasicState
    {
        public MeleeAttack(AttackController item) : base(item)
        {
        }

        public override void Disabled()
        {
            // Removing the listener keeps the handler from firing while other states play their
            // animations.
            StateOwner.BodyArmature.RemoveEventListener(DragonBones.EventObject.LOOP_COMPLETE, DragonBone_animationEventHandler);
        }

        public override void Enabled()
        {
            // The listener is added before the animation starts so the first loop completion is
            // not missed.
            StateOwner.BodyArmature.AddEventListener(DragonBones.EventObject.LOOP_COMPLETE, DragonBone_animationEventHandler);
            StateOwner.BodyArmature.animation.FadeIn("Axe_01(attack)", -1f, -1, 0, "attack", DragonBones.AnimationFadeOutMode.SameLayerAndGroup);

        }

        public override void Enabled(Pack data)
        {
        }

        private void DragonBone_animationEventHandler(string type, DragonBones.EventObject eventObject)
        {
            switch (type)
            {
                case DragonBones.EventObject.LOOP_COMPLETE:
                    // Other animations in the same group can also complete loops; only the axe
                    // animation ends this state.
                    if (eventObject.animationState.name == "Axe_01(attack)")
                    {
                        StateOwner.BodyArmature.animation.Stop("Axe_01(attack)");
                        // Goes back to PreviousState rather than naming Idle.
                        GotoState(StateOwner.PreviousState as AAttackBasicState);
                    }
                    break;

                // Never reached through this subscription, which listens only for LOOP_COMPLETE.
                case DragonBones.EventObject.FADE_OUT_COMPLETE:
                    break;
            }
        }
    }
}
