/*
 * SingleMode_TDM states: the same seven calls as SingleMode_DeathMatch, with a round end that
 * takes no cause.
 */
using eSavca.StateMachine;

namespace GameplayCore.GameModes.SingleMode_TDM.States
{
    public interface IBase_ModeState : IBaseState
    {
        void Goto_Awaiting();
        void Goto_GameOver();
        void Goto_GamePlay();
        void Goto_GameRoundEnd();
        void Goto_Warmup();
        void MyWarriorIsDead();
        void OnBotDeath(int botID, bool directWipe);
    }
}
