/*
 * Round-end state of the team battle state machine. When it is entered with a pack, it writes the
 * cause of the round's end to the shared timing panel. From here the owner moves on to another
 * gameplay round or to game over.
 */
using eSavca.Utils;
using eSavca.Utils.Singletons;
using eSavca.Observer;
using GameplayCore.BaseModels.GameMode;
using GameplayCore.GameModes.SingleMode_TDM;
using GameplayCore.UI;

namespace GameplayCore.GameModes.TeamBattle.States {
    // ===========================================================================
    internal class TbRoundEnd : ABasicTbState {
        public TbRoundEnd(SingleModeTeamDM item) : base(item) {
        }

        public override void Disabled() {
        }

        public override void Enabled() {
        }

        public override void Enabled(Pack data) {
            // Parameters must be an object array whose first item is a RoundEndCauseType; any
            // cause other than the three below leaves the panel text unchanged.
            switch( (RoundEndCauseType)((object[])data.Parameters)[0] ) {
            case RoundEndCauseType.TimeUp:
                SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = "Time Up";
                break;
            case RoundEndCauseType.BlueTeamWin:
                SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = "Blue team WON !!!";
                break;
            case RoundEndCauseType.RedTeamWin:
                SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = "Red team WON !!!";
                break;
            }
        }

        public override void Goto_GamePlay() {
            base.GotoState<TbGameplay>();
        }

        public override void Goto_GameOver() {
            base.GotoState<TbGameover>();
        }
    }
}
