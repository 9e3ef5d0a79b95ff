// Stand-in for the (maker-modified) CnControls input package: the joystick press events and the stick kinds they name.
namespace CnControls
{
    /// <summary>Values of the GameStream&lt;JoystickState&gt; events that a stick dispatches when pressed and released.</summary>
    public enum JoystickState { STATE_DOWN, STATE_UP }

    /// <summary>Which stick a press event is from; it is Parameters[0] of the event's Pack.</summary>
    public enum JoystickControllerType { AIM, MOVE }
}
