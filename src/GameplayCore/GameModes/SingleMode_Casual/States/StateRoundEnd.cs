/*
 * Shows the end-of-round message for the casual single mode. When entered with a cause, it picks a
 * localized entry and hands it to the UIRoundEndData panel, together with the lifetime given at
 * construction. Leaving the state hides that panel again. From here the mode can move on to
 * StateGameplay or StateGameover.
 */
using GameplayCore.BaseModels.GameMode;
using UnityEngine;
using eSavca.Utils.Singletons;
using eSavca.Observer;
using GameplayCore.UI.GameModePanels.TB;

namespace GameplayCore.GameModes.SingleMode_Casual.States
{
    internal class StateRoundEnd : ABase_ModeState
    {
        /// <summary>
        /// Set once from the constructor and passed unchanged as the second argument of every
        /// ShowInfo call.
        /// </summary>
        private float _stateLifeTime = 0;

        public StateRoundEnd(SingleModeCasual item, float timeLifeState) : base(item)
        {
            _stateLifeTime = timeLifeState;
        }

        public override void Disabled()
        {
            SingletonMonoBehaviour<UIRoundEndData>.Instance.Hide();
        }

        public override void Enabled() { }

        public override void Enabled(Pack data)
        {
            PunTeams.Team myTeam = PhotonNetwork.player.GetTeam();
            // The cause is read from the first element of data.Parameters, which must be an
            // object[] holding a RoundEndCauseType. Any other cause shows no message.
            switch ((RoundEndCauseType)((object[])data.Parameters)[0])
            {
                case RoundEndCauseType.RedTeamWin:
                    // Entry 83 is shown when the local player's team matches the winning team and
                    // entry 84 otherwise, so a blue player sees 84 after a red win.
                    SingletonMonoBehaviour<UIRoundEndData>.Instance.ShowInfo(myTeam == PunTeams.Team.red
                                                                                ? Localizator.LocalizationDictionary[Settings.CurrentLanguage][83]
                                                                                : Localizator.LocalizationDictionary[Settings.CurrentLanguage][84], _stateLifeTime);
                    break;

                case RoundEndCauseType.BlueTeamWin:
                    SingletonMonoBehaviour<UIRoundEndData>.Instance.ShowInfo(myTeam == PunTeams.Team.blue
                                                                                ? Localizator.LocalizationDictionary[Settings.CurrentLanguage][83]
                                                                                : Localizator.LocalizationDictionary[Settings.CurrentLanguage][84], _stateLifeTime);
                    break;

                case RoundEndCauseType.TimeUp:
                    SingletonMonoBehaviour<UIRoundEndData>.Instance.ShowInfo(Localizator.LocalizationDictionary[Settings.CurrentLanguage][85], _stateLifeTime);
                    break;
            }
        }

        public override void OnBotDeath(int botID, bool directWipe) { }

        public override void Goto_GamePlay()
        {
            GotoState<StateGameplay>();
        }

        public override void Goto_GameOver()
        {
            GotoState<StateGameover>();
        }
    }
}
