/*
 * Scene singleton with write-only string properties that set the game-mode caption and the
 * warrior-creation delay text.
 */
using eSavca.Staterr;
using eSavca.Utils.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GameplayCore.UI
{
	public class TimingInfo:SingletonMonoBehaviour<TimingInfo>
	{
		[SerializeField]
		private Text _gameModeInfo;
		[SerializeField]
		private Text _delayWarriorCreationText;
		
		
		public string GameModeInfo {set { _gameModeInfo.text = value; }}
		public string DelayWarriorCreation { set { _delayWarriorCreationText.text = value; }}
	}
	
	
}
