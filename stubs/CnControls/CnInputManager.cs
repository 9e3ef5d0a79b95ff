// Stand-in for the CnControls input package: axes read from the on-screen sticks that are enabled.
using System.Collections.Generic;

namespace CnControls
{
    public static class CnInputManager
    {
        private static readonly List<SimpleJoystick> _sticks = new List<SimpleJoystick>();

        internal static void Register(SimpleJoystick stick)
        {
            if (!_sticks.Contains(stick))
                _sticks.Add(stick);
        }

        internal static void Unregister(SimpleJoystick stick)
        {
            _sticks.Remove(stick);
        }

        /// <summary>The value of the first enabled stick that has a non-zero value on this axis; 0 if none.</summary>
        public static float GetAxis(string axisName)
        {
            _sticks.RemoveAll(s => s == null);
            foreach (SimpleJoystick stick in _sticks)
            {
                float value = stick.GetAxisValue(axisName);
                if (value != 0f)
                    return value;
            }
            return 0f;
        }
    }
}
