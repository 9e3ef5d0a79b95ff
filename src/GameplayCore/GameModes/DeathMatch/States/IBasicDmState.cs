/*
 * Death match states: one Goto_ call per phase (awaiting, warmup, play, round end, game over) and
 * MyWarriorIsDead.
 */
using eSavca.StateMachine;

namespace GameplayCore.GameModes.DeathMatch.States
{
    public interface IBasicDmState : IBaseState
    {
        void Goto_Awaiting();
        void Goto_GameOver();
        void Goto_GameRoundEnd();
        void Goto_GamePlay();
        void Goto_Warmup();
        void MyWarriorIsDead();
    }
}
