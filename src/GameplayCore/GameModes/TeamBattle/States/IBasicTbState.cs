/*
 * Team battle states: frame update, Goto_ phases with a round-end cause, MyWarriorIsDead, a change
 * of the local player's team, and new red and blue player counts.
 */
using eSavca.StateMachine;

namespace GameplayCore.GameModes.TeamBattle.States
{
    public interface IBasicTbState : IBaseState
    {
        void OnFrameUpdate();
        void OnMyPlayerTeamChanges();
        void MyWarriorIsDead();
        void Goto_Awaiting();
        void Goto_GameOver();
        void Goto_GamePlay();
        void Goto_GameRoundEnd(RoundEndCauseType cause);
        void Goto_Warmup();
        void OnTeamPlayerCountChange(int redPlayers, int bluePlayers);
    }
}
