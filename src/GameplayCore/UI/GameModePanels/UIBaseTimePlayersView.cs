/*
 * Base for game-mode HUD panels: a scene singleton exposing the timer Text and two empty virtual
 * refresh hooks for subclasses to override.
 */
using eSavca.Utils;
using eSavca.Utils.Singletons;
using UnityEngine;
using UnityEngine.UI;
namespace GameplayCore.UI.GameModePanels
{
	public class UIBaseTimePlayersView : SingletonMonoBehaviour<UIBaseTimePlayersView>
	{

		[SerializeField]
		Text _timerText;
		
		public Text TimerText { get { return _timerText; }}

		public virtual void UpdateView(){}

		public virtual void UpdateRoundData(){}

	}
}
