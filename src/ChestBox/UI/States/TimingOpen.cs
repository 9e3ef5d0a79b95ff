/*
 * Window state while the chest counts down. It shows the timer and the crystal and speed-up
 * buttons and hides the start button. It starts the timer from the stamper's remaining seconds and
 * listens to the timer's events until the state is disabled.
 */
using Database.PlayerData;
using eSavca.Observer;
using eSavca.StateMachine;

namespace ChestBox.UI.States
{
	internal class TimingOpen : ABase_UIChestWin
	{
		public TimingOpen(UIChestModalWindow item) : base (item)
		{
		}

		public override void Disabled()
		{
            StateOwner.TimerComponet.RemoveEventListener(OnEventHandler);
        }

		public override void Enabled()
		{
            StateOwner.TimerComponet.gameObject.SetActive(true);
            StateOwner.TimerComponet.AddEventListener(OnEventHandler);
            StateOwner.BtnCrystalPay.gameObject.SetActive(true);
            StateOwner.BtnSpeedUp.gameObject.SetActive(true);
            StateOwner.BtnStartOpening.gameObject.SetActive(false);

            StateOwner.TimerComponet.Init(Utils.TimeStamper.GetSecRemaining());
        }

		public override void Enabled(Pack data)
		{
		}

		public override void OnBtn_InstantOpen()
		{
            // The crystal-payment callback is given a follow-up action. Once payment completes,
            // that action restarts the timer from the stamper's updated remaining time.
            StateOwner.OnCrystalsPayAction(() => {
                StateOwner.TimerComponet.Init(Utils.TimeStamper.GetSecRemaining());
            });

        }

		public override void OnBtn_SpeedUp()
		{
        }

		public override void OnWindowOpen()
		{
            GotoState<Builder>();
        }

        private void OnEventHandler(object sender, ERespond e)
        {
			var eventType = (DispatchedType)e.EnumType;

			switch(eventType)
			{
				case DispatchedType.Process_End:
					// When the timer reports Process_End, the window calls OnCancel with true.
					StateOwner.OnCancel(true);
					break;
			}
        }
	}//TimingOpen
}
