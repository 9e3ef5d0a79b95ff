// Stand-in for the (maker-modified) CnControls package: the switches of the moving stick's behaviour (moving base, snapping to the finger), held only.
namespace CnControls
{
    public class MoveJoystickSetter
    {
        private static readonly MoveJoystickSetter _instance = new MoveJoystickSetter();

        public static MoveJoystickSetter Instance { get { return _instance; } }

        private bool _moveBase;
        private bool _snapFinger;

        public void Set_MoveBase(bool value) { _moveBase = value; }
        public void Set_SnapFinger(bool value) { _snapFinger = value; }
    }
}
