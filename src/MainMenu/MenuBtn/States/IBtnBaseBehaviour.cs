using eSavca.StateMachine;

namespace MainMenu.MenuBtn.States
{
    /// <summary>
    /// What MenuBtn calls on its current state.
    /// </summary>
    public interface IBtnBaseBehaviour : IBaseState
    {
        void OnClick();
        void UnPress();
    }
}
