/*
 * Shared base for the settings-menu states, each bound to the SettingsMenuManager that owns it.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.SettingMenu.SettMenuManager.States
{
	public abstract class ABase_SettManager : ABaseState<SettingsMenuManager, ABase_SettManager, IBase_SettManager>, IBase_SettManager
	{
		public ABase_SettManager(SettingsMenuManager item) : base(item){}




		#region THE OVERRIDABLE METHODS
		/// <summary>
		/// Empty by default, so a state that doesn't override it ignores the settings button.
		/// </summary>
		public virtual void OnSettMenuCall() 
		{
		}
		#endregion
	}
}
