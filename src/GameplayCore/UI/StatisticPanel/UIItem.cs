/*
 * One row of the match statistics list. ShowInfo writes a player's name, kills, assists, deaths
 * and score into its text fields, and takes the avatar sprite for the given ID from the
 * ObjectsFactory singleton.
 */
using eSavca.Utils.Singletons;
using Factory;
using UnityEngine;
using UnityEngine.UI;

namespace GameplayCore.UI.StatisticPanel
{
	class UIItem : MonoBehaviour
	{
		[SerializeField]
		private Image _playerAvatar;
		[SerializeField]
		private Text _playerNameField;
		[SerializeField]
		private Text _killsField;
		[SerializeField]
		private Text _assistsField;
		[SerializeField]
		private Text _deathsField;
		[SerializeField]
		private Text _scoreField;


		public void ShowInfo(string playerName, int avatarID, int totalKills, int totalAssists, int totalDeaths,
		                     int totalScore)
		{
			_playerNameField.text = playerName;
			_killsField.text = totalKills.ToString();
			_assistsField.text = totalAssists.ToString();
			_deathsField.text = totalDeaths.ToString();
			_scoreField.text = totalScore.ToString();
			
			_playerAvatar.sprite = SingletonObject<ObjectsFactory>.Instance.SPRITE_GetAvatar(avatarID );
		}
		
	}
}
