/*
 * End scene states: continue, and the bonus-reward panel (IAddReward) they expose.
 */
using eSavca.StateMachine;
using EndScene.Reward;

namespace EndScene.SceneStates
{
    public interface IBase_Scene : IBaseState
    {
        void OnContinue();
        IAddReward GetReward();
    }
}
