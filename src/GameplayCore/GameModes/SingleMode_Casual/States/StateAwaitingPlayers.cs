using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Helper;
using eSavca.Utils.Singletons;
using GameplayCore;
using GameplayCore.Managers;
using Photon;
using UnityEngine;
using Utils.Singletons;

namespace GameplayCore.GameModes.SingleMode_Casual.States
{
    /// <summary>
    /// Awaiting players. Both the local warrior and bots respawn after the reborn delay.
    /// </summary>
    internal class StateAwaitingPlayers : ABase_ModeState
    {
        public StateAwaitingPlayers(SingleModeCasual item) : base(item) { }

        public override void Disabled() { }
        public override void Enabled()
        {
            if (StateOwner.MyWarrion == null)
            {
                CreateMyWarrior(timeDelay: 0f);
            }
        }

        public override void Enabled(Pack data)
        {
        }


        public override void Goto_Warmup() { GotoState<StateWarmup>(); }

        public override void MyWarriorIsDead() { CreateMyWarrior(StateOwner._TimeReborn); }

        /// <summary>
        /// The coroutine runs on the LevelManager, so it is not tied to this state. A bot that dies
        /// here is recreated only if this state is still current when the delay ends.
        /// </summary>
        public override void OnBotDeath(int botID, bool directWipe)
        {
            SingletonPhotonPunBehaviour<LevelManager>.Instance.StartCoroutine(global::Utils.Utils.SecondsMethod(StateOwner._TimeReborn, () =>
            {
                if (((IStateObject<IBase_ModeState>)StateOwner).CurrentState == this)
                    StateOwner.CreateBot(botID);
            }));
        }
    }
}
