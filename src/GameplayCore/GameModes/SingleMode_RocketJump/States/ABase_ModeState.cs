/*
 * Common base for the rocket-jump states. Transitions and MyWarriorIsDead do nothing unless
 * overridden. A bot death not caused by a direct wipe schedules that bot's re-creation after the
 * owner's _TimeReborn.
 */
using eSavca.StateMachine;
using Utils.Singletons;
using GameplayCore.Managers;
using eSavca.Utils;

namespace GameplayCore.GameModes.SingleMode_RocketJump.States
{
    public abstract class ABase_ModeState : ABaseState<SingleModeRockJump, ABase_ModeState, IBase_ModeState>, IBase_ModeState
    {
        public ABase_ModeState(SingleModeRockJump item) : base(item) { }

        public virtual void Goto_Awaiting() { }

        public virtual void Goto_GameOver() { }

        public virtual void Goto_GamePlay() { }

        public virtual void Goto_GameRoundEnd() { }

        public virtual void Goto_Warmup() { }

        public virtual void MyWarriorIsDead() { }

        public virtual void OnBotDeath(int botID, bool directWipe)
        {
            // A directly wiped bot is never rescheduled here.
            if(directWipe == false)
            {
                // The delayed spawn runs on LevelManager; one that comes due after a state change
                // is dropped.
                SingletonPhotonPunBehaviour<LevelManager>.Instance.StartCoroutine(Utils.Utils.SecondsMethod(StateOwner._TimeReborn, () =>
                {
                    if (((IStateObject<IBase_ModeState>)StateOwner).CurrentState == this)
                        StateOwner.CreateBot(botID);
                }));
            }
        }

        /// <summary>
        /// Forwards to the owner; states pass 0 for an immediate spawn or _TimeReborn after a
        /// death.
        /// </summary>
        protected void CreateMyWarrior(float timeDelay) => StateOwner.CreateMyWarrior(timeDelay);

        protected void CreateBotWarrior() { }
    }   
}
