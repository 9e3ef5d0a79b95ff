/*
 * Common base for the deathmatch states. Every transition and MyWarriorIsDead default to doing
 * nothing, so a state only reacts to what it overrides. By default, a bot death schedules a
 * re-creation of that bot after the owner's _TimeReborn delay.
 */
using eSavca.StateMachine;
using Utils.Singletons;
using GameplayCore.Managers;
using eSavca.Utils;

namespace GameplayCore.GameModes.SingleMode_DeathMatch.States
{
    public abstract class ABase_ModeState : ABaseState<SingleModeDeathMatch, ABase_ModeState, IBase_ModeState>, IBase_ModeState
    {
        public ABase_ModeState(SingleModeDeathMatch item) : base(item) { }

        public virtual void Goto_Awaiting() { }

        public virtual void Goto_GameOver() { }

        public virtual void Goto_GamePlay() { }

        public virtual void Goto_GameRoundEnd() { }

        public virtual void Goto_Warmup() { }

        public virtual void MyWarriorIsDead() { }

        public virtual void OnBotDeath(int botID, bool directWipe)
        {
            // A bot removed by a direct wipe is not brought back by this method.
            if (directWipe == false)
            {
                // The coroutine runs on LevelManager; a respawn that comes due after this state
                // has been left is dropped.
                SingletonPhotonPunBehaviour<LevelManager>.Instance.StartCoroutine(Utils.Utils.SecondsMethod(StateOwner._TimeReborn, () =>
                {
                    if (((IStateObject<IBase_ModeState>)StateOwner).CurrentState == this)
                        StateOwner.CreateBot(botID);
                }));
            }
        }

        /// <summary>
        /// Forwards to the owner's CreateMyWarrior; states pass 0 for an immediate spawn and
        /// _TimeReborn after a death.
        /// </summary>
        protected void CreateMyWarrior(float timeDelay) => StateOwner.CreateMyWarrior(timeDelay);

        protected void CreateBotWarrior() { }
    }   
}
