/*
 * Closed state of the settings menu: entering it shrinks and hides the panel, and the settings
 * button moves to OpenState.
 */
namespace MainMenu.Submenu.SettingMenu.SettMenuManager.States
{
	internal class IdleState : ABase_SettManager
	{
		public IdleState(SettingsMenuManager item) : base(item){}

		public override void OnSettMenuCall ()
		{	
			GotoState<OpenState>();
		}

		public override void Disabled ()
		{
		}

		public override void Enabled ()
		{
			// OnClose zeroes the scale so OpenState's scale-up tween starts from nothing.
			StateOwner.UISettPanel.OnClose();
			StateOwner.UISettPanel.gameObject.SetActive(false);
		}

		public override void Enabled (eSavca.Observer.Pack data)
		{
		}
	}
}
