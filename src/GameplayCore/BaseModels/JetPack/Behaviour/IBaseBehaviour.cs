using eSavca.StateMachine;

namespace GameplayCore.BaseModels.JetPack.Behaviour
{
    /// <summary>
    /// The jetpack states (Off/On/Sleep), as AJetPack and the warrior call them.
    /// </summary>
    public interface IBaseBehaviour : IBaseState
    {
        void RPC_Off();
        void RPC_On();
        void OnFrameUpdate(float joystickHorizontalValue, float joystickVerticalValue);
        void ToSleep();
        void ToWakeUp();
        bool IsSleeping();
    }
}
