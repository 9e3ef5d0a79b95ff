using eSavca.Observer;
using eSavca.StateMachine;

namespace GameplayCore.UI.States
{
    /// <summary>
    /// What UIAlertMessage calls on its current alert state.
    /// </summary>
    public interface IBase_AlertMsg : IBaseState
    {
        void ResetSystem();
        void ShowMsg(Pack msgData);
    }
}
