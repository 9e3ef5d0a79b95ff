/*
 * Window state before timing starts. Only the start-opening button is visible and the timer is
 * hidden. Pressing start runs the start callback supplied when the window opened. It then goes
 * through Builder, so the content and state are rebuilt from the updated slot data.
 */
using Database.PlayerData;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;

namespace ChestBox.UI.States
{
    internal class Idle : ABase_UIChestWin
    {
        public Idle(UIChestModalWindow item) : base (item)
        {
        }

        public override void Disabled()
        {
			
        }

        public override void Enabled()
		{
			PlayersChestBox targetSlotData = SingletonEObject<ProfManager>.Instance.DataGameProgress.GetChestAtSlot(StateOwner.CurrentSlotBox);
            StateOwner.BtnCrystalPay.gameObject.SetActive(false);
            StateOwner.BtnSpeedUp.gameObject.SetActive(false);
            StateOwner.BtnStartOpening.gameObject.SetActive(true);
            StateOwner.TimerComponet.gameObject.SetActive(false);
		}

        public override void Enabled(Pack data)
        {
        }

        public override void OnBtn_StartOpening()
        {
            StateOwner.OnStartTimingProcessAction();
            GotoState<Builder>();
        }

        public override void OnWindowOpen()
        {
            GotoState<Builder>();
        }
    }//Idle
}
