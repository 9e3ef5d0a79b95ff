/*
 * Fully open state, reached once OpenMask finishes. It does nothing on entry, and only a close
 * request makes it leave, moving to FadeOut; there is no tween to stop first.
 */
using UnityEngine;
using eSavca.Observer;
using eSavca.StateMachine;

namespace GameplayCore.UI.WeaponSelection.States
{
    class OnStageReady : ABase_UIWeaponSelector
    {
        public OnStageReady(UIWeaponSelector item) : base(item)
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

        public override void OnCall_CloseWindow()
        {
            GotoState<FadeOut>();
        }
    }
}
