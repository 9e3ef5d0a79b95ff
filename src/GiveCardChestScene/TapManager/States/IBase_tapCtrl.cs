/*
 * Tap controller states: bring to stage with a title, and frame update.
 */
using eSavca.StateMachine;

namespace GiveCardChestScene.TapManager.States
{
    public interface IBase_tapCtrl : IBaseState
    {
        void BringItToStage(string title);
        void OnFrameUpdate();
    }
}
