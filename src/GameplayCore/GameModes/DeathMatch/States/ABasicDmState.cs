/*
 * Base for every death-match state. Each Goto_ method and the death hook are empty virtuals, so a
 * state reacts only to the calls it overrides. CreateMyWarrior lets a state ask the owning mode
 * for a new local warrior after a delay in seconds.
 */
using eSavca.StateMachine;
using GameplayCore.BaseModels.GameMode;

namespace GameplayCore.GameModes.DeathMatch.States
{
    public abstract class ABasicDmState : ABaseState<GameModeDeathMatch, ABasicDmState, IBasicDmState>, IBasicDmState
    {
        public ABasicDmState(GameModeDeathMatch item) : base(item) { }

        public virtual void Goto_Awaiting() { }
        public virtual void Goto_GameOver() { }
        public virtual void Goto_GameRoundEnd() { }
        public virtual void Goto_GamePlay() { }
        public virtual void Goto_Warmup() { }

        public virtual void MyWarriorIsDead() { }


        protected void CreateMyWarrior(float timeDelay)
        {
            StateOwner.CreateMyWarrior(timeDelay);
        }
    }
}
