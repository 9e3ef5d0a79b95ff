/*
 * Base for the casual mode's states. Every transition and event hook is an empty virtual, so each
 * state reacts only to what it overrides. Unlike the death-match base, Goto_GameRoundEnd carries
 * the round-end cause, and OnBotDeath receives the bot ID and whether the death was a direct wipe.
 */
using eSavca.StateMachine;
using GameplayCore.BaseModels.GameMode;

namespace GameplayCore.GameModes.SingleMode_Casual.States
{
    public abstract class ABase_ModeState : ABaseState<SingleModeCasual, ABase_ModeState, IBase_ModeState>, IBase_ModeState
    {
        public ABase_ModeState(SingleModeCasual item) : base(item) { }

        public virtual void Goto_Awaiting() { }
        public virtual void Goto_GameOver() { }
        public virtual void Goto_GamePlay() { }
        public virtual void Goto_GameRoundEnd(RoundEndCauseType cause) { }
        public virtual void Goto_Warmup() { }

        public virtual void MyWarriorIsDead() { }
        public virtual void OnBotDeath(int botID, bool directWipe) { }

        protected void CreateMyWarrior(float timeDelay)
        {
            StateOwner.CreateMyWarrior(timeDelay);
        }

        protected void CreateBotWarrior()
        {
        }
    }
}
