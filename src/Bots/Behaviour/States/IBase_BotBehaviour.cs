using eSavca.StateMachine;

namespace Bots.Behaviour.States
{
    /// <summary>
    /// The bot AI states (Idle/MoveToTarget/Death), as BotBehaviour calls them.
    /// </summary>
    public interface IBase_BotBehaviour : IBaseState
    {
        void OnFrameUpdate();
        void OnFixedUpdate();
        void OnDeath();
    }
}
