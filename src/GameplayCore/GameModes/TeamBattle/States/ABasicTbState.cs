/*
 * Base for the team battle states. It adds per-frame, team-change and team-count hooks to the
 * usual transitions, and every hook is empty by default, so a state reacts only to the calls it
 * overrides. Unlike the deathmatch base, the round-end transition carries its cause, and there is
 * no bot-death handling.
 */
using eSavca.StateMachine;
using GameplayCore.BaseModels.GameMode;

namespace GameplayCore.GameModes.TeamBattle.States {
    public abstract class ABasicTbState
        : ABaseState<SingleModeTeamDM, ABasicTbState, IBasicTbState>, IBasicTbState {
        public ABasicTbState(SingleModeTeamDM item) : base(item) {}

        public virtual void OnFrameUpdate() {}
        public virtual void OnMyPlayerTeamChanges() {}
        public virtual void MyWarriorIsDead() {}
        public virtual void Goto_Awaiting() {}
        public virtual void Goto_GameOver() {}
        public virtual void Goto_GamePlay() {}

        public virtual void Goto_GameRoundEnd(RoundEndCauseType cause) {}

        public virtual void Goto_Warmup() {}

        public virtual void OnTeamPlayerCountChange(int redPlayers, int bluePlayers) {}
    }
}
