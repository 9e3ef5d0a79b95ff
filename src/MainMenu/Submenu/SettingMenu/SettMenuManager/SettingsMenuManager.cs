using UnityEngine;
using UnityEngine.UI;

using eSavca.Observer;
using eSavca.Observer.Unity;
using eSavca.EventSystem.Streams;
using eSavca.Utils.Extensions;
using eSavca.Utils.Singletons;
using eSavca.StateMachine;

using MainMenu.Submenu.SettingMenu.UI;
using MainMenu.Submenu.SettingMenu.SettMenuManager.States;

namespace MainMenu.Submenu.SettingMenu.SettMenuManager
{
	public class SettingsMenuManager : MonoBehaviour, IStateObject<IBase_SettManager>
	{
		[SerializeField]
		private SettingsBtn _settBtn;
		[SerializeField]
		private UISettPanel _uiSettPanel; 

		#region FIELDS
		private IBase_SettManager _currState;
		private IBase_SettManager _prevState;
		#endregion


		#region PROPERTIES
		protected internal UISettPanel UISettPanel {get{return _uiSettPanel;}}
		#endregion



		/// <summary>
		/// Both states are built here, and each lists the other as its only allowed target.
		/// </summary>
		void Awake()
		{
			IdleState idleState = new IdleState(this);
			OpenState openState = new OpenState(this);
			
			/*
			 * Доступные состояения для текущего состояния
			 */
			idleState.AvailableStates = new ABase_SettManager[]{openState};
			openState.AvailableStates = new ABase_SettManager[]{idleState};

			// состояние по умолчанию
			_currState = idleState; 
			// Idle is enabled here, in Awake, so the panel is hidden before the first click.
			_currState.Enable();
		}

		/// <summary>
		/// The listener is added on enable and removed on disable, so a disabled manager never
		/// reacts to the button.
		/// </summary>
		void OnEnable()
		{
			_settBtn.AddEventListener(OnEventHandler);
		}

		void OnDisable()
		{
			_settBtn.RemoveEventListener(OnEventHandler);
		}

		void OnEventHandler (object sender, ERespond e)
		{
			switch((DispatchedType)e.EnumType)
			{
			// The current state decides what the click does: idle opens the panel, and open
			// ignores it.
			case DispatchedType.UI_Btn_Click: 
				if(_currState!=null) _currState.OnSettMenuCall(); 
					break;
			}
		}



		#region Реализация первой части интерфейса 'IStateObject<T>', инкапсулирующая 
		/*
		 * Ниже идет реализация первой части интерфейса 'IStateObject<T>', инкапсулирующая 
		 * работу с состояниями. Как правило ни каких изментений вносить не требуется. 
		 * Просто скопируйте этот блок без изменения и вставляйте в ваш класс или 
		 * с целью локализации контекста состпяния, объявите в в рамках класса внутреннее 
		 * (класса внутри другого класса), либо системно закройте "#region" и "#endregion"
		 */


		//со¸стояние(аналог 'current state') 
		public IBase_SettManager CurrentState 
		{
			get
			{
				return _currState;
			}
			set
			{
				this._currState = value;
			}
		}


		//предыдущее состояние(аналог 'previous state') 
		public IBase_SettManager PreviousState 
		{
			get
			{
				return _prevState;
			}
			set
			{
				this._prevState = value;
			}
		}
		#endregion
	}
}
