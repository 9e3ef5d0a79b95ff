/*
 * Base class for the chest modal window's states. It gives empty defaults for window opening,
 * per-frame update and the three button handlers, so each state overrides only the ones it uses.
 */
using eSavca.StateMachine;

namespace ChestBox.UI.States
{
	public abstract class ABase_UIChestWin : ABaseState<UIChestModalWindow, ABase_UIChestWin, IBase_UIChestWin>, IBase_UIChestWin
	{
		public ABase_UIChestWin(UIChestModalWindow item) : base(item)
		{
		}

		public virtual void OnWindowOpen () {
		}

		public virtual void OnFrameUpdate () {
		}

		public virtual void OnBtn_StartOpening () {
		}
		public virtual void OnBtn_SpeedUp () {
		}
		public virtual void OnBtn_InstantOpen () {
		}
	}//ABase_UIChestWin
}
