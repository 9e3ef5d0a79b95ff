/*
 * Builds the end-of-match statistics panel. UpdateInfo refills the list with one UIItem per Photon
 * player, then shows the user's level name and XP fill from FirebaseRDB's XP. AnimateFillProgress
 * tweens the bar toward _xpAdding more XP, level by level, counting the added-XP label down, and
 * Update spins the wheel through _rollingAction while that animation runs.
 */
using System;
using System.Collections;
using Database;
using Database.PlayerData;
using Database.Utils;
using eSavca.Utils.Singletons;
using Factory;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace GameplayCore.UI.StatisticPanel
{
	class UIStatsPanel : SingletonMonoBehaviour<UIStatsPanel>
	{
		[SerializeField]
		private UIItem _panelItem;
		[SerializeField]
		private Transform _listTransform;
		[SerializeField]
		private Image _progressImg;
		[SerializeField]
		private Image _progressImgGlow;
		
		[SerializeField]
		private GameObject _whieleXp;
		
		
		[SerializeField]
		private Text _levelUserName;
		[SerializeField]
		private Text _levelAddXP;

		private int _xp;
		private int _xpAdding;
		private UserLevelData _currentData;

		/// <summary>
		/// Per-frame callback run by Update; cleared when the final fill tween completes.
		/// </summary>
		private Action _rollingAction;
		

		public void UpdateInfo()
		{
			Utils.Utils.ClearContainer( _listTransform );
			
			
			// network data
			var players = PhotonNetwork.playerList;
			foreach (var player in players)
			{
				UIItem item = Instantiate(_panelItem);
				ExitGames.Client.Photon.Hashtable playerData = player.CustomProperties;

				// Sets the parent through transform.parent, which keeps the item's world position.
				item.transform.parent = _listTransform;
				item.ShowInfo(player.NickName, 
				              (int)playerData [Settings.CustomPhotonData[ PhotonCustomDataType.Player_AvatarID]],
				              (int)playerData [Settings.CustomPhotonData[ PhotonCustomDataType.Player_TotalKills]],
				              (int)playerData [Settings.CustomPhotonData[ PhotonCustomDataType.Player_TotalAssists]],
				              (int)playerData [Settings.CustomPhotonData[ PhotonCustomDataType.Player_TotalDeaths]],
				              player.GetScore()  );
			}

			
          
			// user profile data
			_xp = SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP;
			// Level data for the current XP via the GetLevelDataByXP extension.
			_currentData = _xp.GetLevelDataByXP();
			float fillAmount = FillUserData(_currentData);

			_xpAdding = 0;
			_levelAddXP.text = _xpAdding > 0 ? _xpAdding.ToString() : String.Empty;

			if (_xpAdding > 0)
			{
				// Turns the wheel 0.5 degrees around z every frame until the action is cleared.
				_rollingAction = delegate { _whieleXp.transform.Rotate( new Vector3(0,0,.5f));	};
				AnimateFillProgress(fillAmount);
			}
		}


		private void AnimateFillProgress(float currFillAmount)
		{
			// When the added XP fits in the current level, it tweens once to the final fill. With
			// LevelXP 40, LevelLength 100 and 30 added, the bar goes from 0.4 to 0.7 over 3 s.
			if (_xpAdding <= _currentData.LevelLeft)
			{
				float toValue = (_currentData.LevelXP + _xpAdding) / (_currentData.LevelLength*1f);
				iTween.ValueTo(gameObject, iTween.Hash("from", currFillAmount,
				                                       "to", toValue,
				                                       "time", 3f,
				                                       "easetype", iTween.EaseType.easeOutSine,
				                                       "onupdate",
				                                       new Action<object>((object val)=>
				                                                {
					                                                _progressImg.fillAmount = (float)val;
					                                                // The label counts down from _xpAdding to 0 as the
					                                                // fill moves from its start to toValue. From 0.4 to
					                                                // 0.7 it shows 15 at 0.55.
					                                                _levelAddXP.text = Mathf.FloorToInt(_xpAdding - _xpAdding *  ((float)val - currFillAmount) / (toValue - currFillAmount)).ToString();
				                                                }),
				                                       "oncomplete",
				                                       new Action<object>((object val)=>
				                                                {
					                                                _rollingAction = null;
					                                                _levelAddXP.text = string.Empty;}
				                                                )));
			}
			else
			{
				// Otherwise it fills the bar to the end of this level in 1.5 s at a linear rate.
				iTween.ValueTo(gameObject, iTween.Hash("from", currFillAmount,
				                                       "to", 1.0f,
				                                       "time", 1.5f,
				                                       "easetype", iTween.EaseType.linear,
				                                       "onupdate",
				                                       new Action<object>((object val)=>
				                                                      {
					                                                      _progressImg.fillAmount = (float)val;
					                                                      // Over this fill the label drops by LevelLeft,
					                                                      // showing what remains for later levels.
					                                                      _levelAddXP.text = Mathf.FloorToInt(_xpAdding - _currentData.LevelLeft *  ((float)val - currFillAmount) / (1f - currFillAmount)).ToString();
					                                               }),
				                                       "oncomplete",
				                                       new Action<object>((object val)=>
				                                                          {
					                                                          // Moves LevelLeft + 1 XP into the next level,
					                                                          // reloads that level's data, resets the bar through
					                                                          // FillUserData and recurses. With 100 added and
					                                                          // LevelLeft 60, 39 remain for the next pass.
					                                                          _xpAdding -= _currentData.LevelLeft + 1;
					                                                          _xp += _currentData.LevelLeft + 1;
					                                                          _currentData = _xp.GetLevelDataByXP();
					                                                          AnimateFillProgress( FillUserData(_currentData) );
				                                                          }
				                                       )));
			}
			
		}


		
		/// <summary>
		/// Returns the level fraction, with the *1f avoiding integer division: 40 of 100 gives 0.4
		/// rather than 0. It also sets the level name and bar fill and clears the glow fill.
		/// </summary>
		private float FillUserData(UserLevelData dataUser)
		{

			float progressValue = dataUser.LevelXP / (dataUser.LevelLength*1f);
			
			_levelUserName.text = dataUser.LevelName;
			_progressImg.fillAmount =  progressValue;
			_progressImgGlow.fillAmount = 0;

			return progressValue;
		}


		void Update()
		{
			_rollingAction?.Invoke();
		}
	}
}
