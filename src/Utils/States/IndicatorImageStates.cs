/*
 * Defines the two states that IndicatorImage switches between: when enabled, Default tints the
 * image white and Indicating tints it green. The base class gives empty Activate and Deactivate
 * methods, so only Activate moves Default to Indicating and only Deactivate moves it back; the
 * other call does nothing in each state.
 */
using eSavca.Observer;
using eSavca.StateMachine;
using UnityEngine;

namespace Utils.States
{
    public abstract class ABaseIndicatorImageState : ABaseState<IndicatorImage, ABaseIndicatorImageState, IBaseIndicator>, IBaseIndicator, IBaseState
    {
        public ABaseIndicatorImageState(IndicatorImage item) : base(item)
        {
        }

        public virtual void Activate() { }
        public virtual void Deactivate() { }
    }

    internal class Default : ABaseIndicatorImageState
    {
        public Default(IndicatorImage item) : base(item)
        {
        }

        public override void Disabled() { }

        public override void Enabled()
        {
            StateOwner.Img.color = Color.white;
        }

        /// <summary>
        /// The data overload does nothing here.
        /// </summary>
        public override void Enabled(Pack data) { }

        public override void Activate()
        {
            GotoState<Indicating>();
        }
    }

    internal class Indicating : ABaseIndicatorImageState
    {
        public Indicating(IndicatorImage item) : base(item)
        {
        }

        public override void Disabled() { }

        public override void Enabled()
        {
            StateOwner.Img.color = Color.green;
        }

        public override void Enabled(Pack data) { }

        public override void Deactivate()
        {
            GotoState<Default>();
        }
    }
}
