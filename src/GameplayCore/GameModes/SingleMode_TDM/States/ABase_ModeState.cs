/*
 * Shared base for the team deathmatch states. Every transition and local-death hook does nothing
 * by default, so a state reacts only to the calls it overrides. A bot death that is not a direct
 * wipe schedules the bot's recreation after the owner's reborn delay. CreateMyWarrior passes the
 * given delay on to the owner.
 */
using Bots;
using eSavca.StateMachine;
using GameplayCore.Managers;
using UnityEngine;

namespace GameplayCore.GameModes.SingleMode_TDM.States {
    public abstract class ABase_ModeState : ABaseState<SingleModeTDM, ABase_ModeState, IBase_ModeState>,IBase_ModeState {
        public ABase_ModeState(SingleModeTDM item) : base(item) {}

        public virtual void Goto_Awaiting() {}
        public virtual void Goto_GameOver() {}
        public virtual void Goto_GamePlay() {}
        public virtual void Goto_GameRoundEnd() {}
        public virtual void Goto_Warmup() {}

        public virtual void MyWarriorIsDead() {}

        public virtual void OnBotDeath(int botID, bool directWipe) {
            if (!directWipe) {
                // The coroutine runs on LevelManager; a respawn that comes due after the current
                // state changes is dropped.
                Utils.Singletons.SingletonPhotonPunBehaviour<LevelManager>.Instance.StartCoroutine(
                    Utils.Utils.SecondsMethod(
                        StateOwner._TimeReborn,
                        () => {
                            // Each state object is built once in Initialize, so a state that is
                            // left and re-entered before the delay ends passes this check again,
                            // and the bot is created.
                            if (((IStateObject<IBase_ModeState>)StateOwner).CurrentState == this)
                                StateOwner.CreateBot(botID);
                        }));
            }
        }


        protected void CreateMyWarrior(float timeDelay) {StateOwner.CreateMyWarrior(timeDelay);}

        protected void CreateBotWarrior() {}
    }
}
