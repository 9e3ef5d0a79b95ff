/*
 * Defines the two states of the jetpack toggle button on a state-machine base. Entering OFF or ON
 * tints the owner's image red or green, hooks the button click to a move into the other state, and
 * dispatches an off or on event through the owner. Leaving a state removes its click handler. Only
 * ON overrides ToOFF, so forcing off while already OFF does nothing.
 */
using eSavca.StateMachine;
using eSavca.Observer;
using eSavca.Observer.Unity;

namespace GameplayCore.UI.JetPackActivator.States
{
	public interface IBaseJetPackBtnState:IBaseState
	{
		void ToOFF();
	}
	
	public abstract class ABaseJetPackBtnState:ABaseState<UIJetPackBtn, ABaseJetPackBtnState, IBaseJetPackBtnState>,IBaseJetPackBtnState
	{
		public ABaseJetPackBtnState(UIJetPackBtn item): base(item){}

		public virtual void ToOFF(){}
		
	}
	
	class OFF : ABaseJetPackBtnState
	{
		public OFF(UIJetPackBtn item) : base(item){}

		/// <summary>
		/// Removing the handler on exit keeps a click from also reaching the state that was just
		/// left.
		/// </summary>
		public override void Disabled()
		{
			StateOwner.JetBtn.onClick.RemoveListener(OnActivatorClick);
		}

		public override void Enabled()
		{
			StateOwner.JetImg.color = new UnityEngine.Color(1,0,0);
			StateOwner.JetBtn.onClick.AddListener(OnActivatorClick);
			StateOwner.DispatchEvent( new ERespond(DispatchedType.UI_JetPackActivator_OFF));
		}

		public override void Enabled(Pack data)
		{
		}

		void OnActivatorClick()
		{
			GotoState<ON>();
		}
	}
	
	class ON : ABaseJetPackBtnState
	{
		public ON(UIJetPackBtn item) : base(item){}

		public override void Disabled()
		{
			StateOwner.JetBtn.onClick.RemoveListener(OnActivatorClick);
		}

		public override void Enabled()
		{
			StateOwner.JetImg.color = new UnityEngine.Color(0,1,0);
			StateOwner.JetBtn.onClick.AddListener(OnActivatorClick);
			StateOwner.DispatchEvent( new ERespond(DispatchedType.UI_JetPackActivator_ON));
		}

		public override void Enabled(Pack data)
		{
		}

		/// <summary>
		/// Lets the owner force the button off from outside, reaching the same OFF state a click
		/// would.
		/// </summary>
		public override void ToOFF()
		{
			GotoState<OFF>();
		}

		void OnActivatorClick()
		{
			GotoState<OFF>();
		}
		
	}
}
