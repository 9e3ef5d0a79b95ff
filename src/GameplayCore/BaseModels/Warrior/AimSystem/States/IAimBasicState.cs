using eSavca.StateMachine;

namespace GameplayCore.BaseModels.Warrior.AimSystem.States
{
    /// <summary>
    /// The aim states (AimUp/AimDown), as AimController calls them.
    /// </summary>
    public interface IAimBasicState : IBaseState
    {
        bool OnChangeJoystickValue(float verticalJoystickValue);
        void Editor_OnDrawGizmos();
    }
}
