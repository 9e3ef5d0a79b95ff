/*
 * Timer state before counting starts. It hides the clock and shows the full time. The first
 * counter update moves to Timing, and a wipe moves to TimeOver.
 */
using eSavca.Observer;
using UnityEngine;

namespace ChestBox.Components.States
{
    internal class Idle : ABase_TimingMan
    {
        public Idle(TimingManager item) : base(item)
        {
        }

        public override void Disabled()
        { }

        public override void Enabled()
        { }

        public override void Enabled(Pack data)
        {
            StateOwner.ClockObj.SetActive(false);

            // Parameters must be an object[] whose first item is a boxed int, as
            // TimingManager.Init passes. Any other boxed type fails the unbox cast.
            var maxSeconds = (int)((object[])data.Parameters)[0];
            StateOwner.TimeField.text = GetTimeSpan(maxSeconds, false);
        }

        public override void UpdateTimerData(float timeCounter)
        {
            // The counter travels as a boxed float so that Timing can show it at once.
            GotoState<Timing>(new Pack { Parameters = new object[] { timeCounter } });
        }

        public override void DoWipe()
        {
            GotoState<TimeOver>();
        }
    }
}
