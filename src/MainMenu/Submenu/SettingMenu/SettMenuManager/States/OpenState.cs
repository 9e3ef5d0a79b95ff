/*
 * Open state of the settings menu: entering it shows the panel, listens to it, animates it in and
 * fills its controls. OK saves the choices to player progress, loads the MainSettingData scene and
 * returns to IdleState, while Cancel only returns.
 */
using eSavca.Observer;
using eSavca.EventSystem.Streams;
using eSavca.Utils.Singletons;

using Database.PlayerData;

namespace MainMenu.Submenu.SettingMenu.SettMenuManager.States
{
	internal class OpenState : ABase_SettManager
	{
		public OpenState(SettingsMenuManager item) : base(item){}

		public override void Disabled ()
		{
			// Enabled adds this listener on every entry, so it is removed on each exit.
			StateOwner.UISettPanel.RemoveEventListener(OnEventHandler);
		}

		public override void Enabled ()
		{
			StateOwner.UISettPanel.gameObject.SetActive(true);
			StateOwner.UISettPanel.AddEventListener(OnEventHandler);
			StateOwner.UISettPanel.OnOpen();
			StateOwner.UISettPanel.RefreshView();
		}

		public override void Enabled (eSavca.Observer.Pack data) //объект Pack, любой необходимый объект
		{
		}

		private void OnEventHandler(object sender, ERespond e)
		{
			switch((DispatchedType)e.EnumType)
			{
			case DispatchedType.UI_Btn_OK: 
					Pack pack = (Pack)e.Data;
					// Parameters come from UISettPanel.OnOK: [0] is the dropdown index and [1] is
					// the toggle as 1 or 0.
					SingletonEObject<ProfManager>.Instance.DataGameProgress.SettTemp_CurrLanguage = (int)((object[])(pack.Parameters))[0];
					SingletonEObject<ProfManager>.Instance.DataGameProgress.SettTemp_UseScreenAim = (int)((object[])(pack.Parameters))[1];
					SingletonMonoBehaviour<MySceneLoader>.Instance.LoadScene("MainSettingData", false);
					GotoState<IdleState>();
					break;
			case DispatchedType.UI_Btn_Cancel: GotoState<IdleState>(); break;
			}
		}
	}
}
