/*
 * Singleton owner of the jetpack button's state machine. At Start it builds one ON and one OFF
 * state, lets each move only to the other, and enters OFF, which tints the button red and sends
 * the off event. The states reach the Button and Image through lazy getters on this object.
 * DirectTurnOFF does nothing before Start has run, because there is no current state yet.
 */
using eSavca.Observer.Unity;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using GameplayCore.UI.JetPackActivator.Components;
using GameplayCore.UI.JetPackActivator.States;
using UnityEngine;
using UnityEngine.UI;

namespace GameplayCore.UI.JetPackActivator
{
	public class UIJetPackBtn:SingletonEMonoBehaviour<UIJetPackBtn>, IStateObject<IBaseJetPackBtnState>
	{
		private Button _jetBnt;
		/// <summary>
		/// Fetched from this GameObject on first use and cached after that.
		/// </summary>
		protected internal Button JetBtn {
			get {
				if (_jetBnt == null) {
					_jetBnt = GetComponent<Button>();
				}
				return _jetBnt;
			}
		}
		
		private Image _jetImg;
		protected internal Image JetImg
		{
			get {
				if (_jetImg == null) {
					_jetImg = GetComponent<Image>();
				}
				return _jetImg;
			}
		}
		
		[SerializeField]
		private UIJetPackFillImage _jetFuelFill;
		public UIJetPackFillImage JetFuelFill => _jetFuelFill;

		IBaseJetPackBtnState _currState;
		IBaseJetPackBtnState _prevState;
		
		void Start()
		{
			ON on = new ON(this);
			OFF off = new OFF(this);
			
			// Each state lists the other as its only target, so the machine just alternates
			// between ON and OFF.
			on.AvailableStates = new []{off};
			off.AvailableStates = new []{on};

			_currState = off;
			_currState.Enable();
		}


		public void DirectTurnOFF()
		{
			_currState?.ToOFF();
		}

		public IBaseJetPackBtnState CurrentState
		{
			get { return _currState; }
			set { _currState = value; }
		}

		public IBaseJetPackBtnState PreviousState
		{
			get { return _prevState; }
			set { _prevState = value; }
		}
	}
}
