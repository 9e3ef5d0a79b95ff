using eSavca.Utils.Singletons;
using GameplayCore.Managers;
using GameplayCore.UI.StatisticPanel;

namespace GameplayCore.GameModes.TeamBattle.States {
    /// <summary>
    /// Game-over state of team battle: it removes the local warrior and shows the stats panel.
    /// </summary>
    class TbGameover : ABasicTbState {
        public TbGameover(SingleModeTeamDM item) : base(item) {}

        public override void Disabled()
        {
            // The panel is hidden again when a new warm-up starts.
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);
        }

        public override void Enabled()
        {
            // The pending respawn is cancelled first, so no warrior appears after the wipe.
            StateOwner.AbortMyWarriorCreation();
            if (StateOwner.MyWarrion != null) {
                StateOwner.MyWarrion.DirectWipeMe(true);
            }

            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(true);
        }

        public override void Enabled(eSavca.Observer.Pack data) {}

        public override void Goto_Warmup() {
            GotoState<TbWarmup>();
        }
    }
}
