/*
 * Timer state while counting. It shows the clock and rewrites the text only when the whole-second
 * value changes. A wipe moves to TimeOver.
 */
using eSavca.Observer;
using UnityEngine;

namespace ChestBox.Components.States
{
    internal class Timing : ABase_TimingMan
    {
        int _seconds = 0;

        public Timing(TimingManager item) : base(item)
        {
        }

        public override void Disabled()
        { }

        public override void Enabled()
        {}

        public override void Enabled(Pack data)
        {
            StateOwner.ClockObj.SetActive(true);

            // The counter must arrive boxed as a float, as Idle.UpdateTimerData sends it.
            var timeCounter = (float)((object[])data.Parameters)[0];
            UpdateTimeCounterView(timeCounter);
        }

        public override void UpdateTimerData(float timeCounter)
        {
            UpdateTimeCounterView(timeCounter);
        }

        public override void DoWipe()
        {
            GotoState<TimeOver>();
        }

        private void UpdateTimeCounterView(float timeCounter)
        {
            // Flooring limits text writes to once per second. For example, 12.9 and then 12.1 both
            // give 12, so only the first writes the text. Because _seconds starts at 0, a first
            // counter below 1 leaves the text as it was.
            int curSeconds = Mathf.FloorToInt(timeCounter);
            if (_seconds != curSeconds)
            {
                _seconds = curSeconds;
                StateOwner.TimeField.text = GetTimeSpan(_seconds, true);
            }
        }
    }
}
