/*
 * Contract for indicator states: IBaseState plus Activate and Deactivate operations.
 */
using eSavca.StateMachine;

namespace Utils.States
{
    public interface IBaseIndicator : IBaseState
    {
        void Activate();
        void Deactivate();
    }
}
