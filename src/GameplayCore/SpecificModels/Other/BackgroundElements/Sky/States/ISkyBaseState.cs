/*
 * Sky background states need only a per-frame update call.
 */
using eSavca.StateMachine;

namespace GameplayCore.SpecificModels.Other.BackgroundElements.Sky.States
{
    public interface ISkyBaseState : IBaseState
    {
        void OnFrameUpdate();
    }
}
