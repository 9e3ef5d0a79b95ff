/*
 * Fills the team-based HUD from Photon room and player data. UpdateRoundData reads room custom
 * properties for the round number, the round wins of each team and the game mode, with missing
 * keys falling back to 0 or DeathMatch. UpdateView rebuilds the red and blue avatar containers
 * from every Photon player and every bot already in game, sorted by score from high to low, and
 * sums each team's score. UpdateView reads the _gameType stored by UpdateRoundData, so
 * UpdateRoundData has to run first for the team score to replace the round number in
 * SingleMode_TDM.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Bots;
using eSavca.Utils.Singletons;
using Factory;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace GameplayCore.UI.GameModePanels.TB
{
	/// <summary>
	/// Отвечает за Позиции игроков, убийства\смерти и т.д игроков
	/// </summary>
	public class UITbTimePlayerView:UIBaseTimePlayersView
	{
		[Tooltip("Team RED: Container for avatars")]
		[SerializeField]
		private Transform _playerAvatarsContainer_teamRed;
		[Tooltip("Team BLUE: Container for avatars")]
		[SerializeField]
		private Transform _playerAvatarsContainer_teamBlue;
		
		[Tooltip("Team RED: round count")]
		[SerializeField]
		private Text _roundWins_teamRed;
		[Tooltip("Team BLUE: round count")]
		[SerializeField]
		private Text _roundWins_teamBlue;
		[Tooltip("Current round number")]
		[SerializeField]
		private Text _roundCount;
		

		[Tooltip("Avatar player prefab")]
		[SerializeField]
		private UITbPlAvatarItem _playerAvatarPrefab;
		/// <summary>
		/// Set only in UpdateRoundData; until then it holds the enum's default value.
		/// </summary>
		private SelectedGameType _gameType;

		/// <summary>
		/// Running team totals; UpdateView zeroes them and PopulateTeamContainer adds to them.
		/// </summary>
		private int _score_redTeam;
		private int _score_blueTeam;
		
		
		

		public override void UpdateRoundData()
		{
			base.UpdateRoundData();

			ExitGames.Client.Photon.Hashtable prop = PhotonNetwork.room.CustomProperties;

			int currentRoundCount = (int)(prop[Settings.CustomPhotonData[ PhotonCustomDataType.Room_CurrentRoundNumber]] ?? 0);
			int maxRounds = (int)(prop[Settings.CustomPhotonData[ PhotonCustomDataType.Room_MaxRounds]] ?? 0 );
			int redTeamWinCount = (int)(prop[Settings.CustomPhotonData[ PhotonCustomDataType.Room_TeamRedWinsCount]] ?? 0);
			int blueTeamWinCount = (int)(prop[Settings.CustomPhotonData[ PhotonCustomDataType.Room_TeamBlueWinsCount]] ?? 0);
			
			// An absent game mode property counts as DeathMatch.
			_gameType =  (SelectedGameType) ( prop[ Settings.CustomPhotonData[ PhotonCustomDataType.Room_GameMode] ] ?? SelectedGameType.DeathMatch );
			
			// ---- update text values
			_roundCount.text = currentRoundCount.ToString();
			_roundWins_teamRed.text = redTeamWinCount.ToString();
			_roundWins_teamBlue.text = blueTeamWinCount.ToString();
		}

		public override void UpdateView()
		{
			base.UpdateView();
			Utils.Utils.ClearContainer(_playerAvatarsContainer_teamRed);
			Utils.Utils.ClearContainer(_playerAvatarsContainer_teamBlue);
			
			// Reset before both populate passes, because PopulateTeamContainer only adds; without
			// it, totals would grow on every refresh.
			_score_redTeam=_score_blueTeam=0;

			PhotonPlayer[] players = PhotonNetwork.playerList;
			BotPlayer[] Bots = BotManager.playerList;

			List<WarriorStruct> ListPlayers = new List<WarriorStruct>();
				
			// Alive is true only when the warrior flag equals exactly 1.
			foreach (PhotonPlayer t in players)
			{
				ListPlayers.Add( new WarriorStruct() {
					Score = t.GetScore(),
					AvatarID = (int) t.CustomProperties[ Settings.CustomPhotonData[ PhotonCustomDataType.Player_AvatarID]],
					Alive = 	(int)t.CustomProperties[ Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]] == 1   ,
					NickName = t.NickName,
					TeamType = t.GetTeam()} );
			}
				
			foreach (BotPlayer t in Bots)
			{
				// Bots whose in-game flag is 0 are skipped and get no avatar.
				if((int) t.CustomProperties[ Settings.CustomPhotonData[ PhotonCustomDataType.Bot_AlreadyInGame] ] == 0) continue;

				ListPlayers.Add( new WarriorStruct()
				{
					Score = t.GetScore(),
					AvatarID = (int) t.CustomProperties[ Settings.CustomPhotonData[ PhotonCustomDataType.Player_AvatarID]],
					Alive = 	(int)t.CustomProperties[ Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]] == 1   ,
					NickName = t.NickName,
					TeamType = t.GetTeam()} );
			}

			// ---- sort by score
			int[] keys = new int[ListPlayers.Count];
			// keys holds list indexes and vals holds the matching scores, so sorting can reorder
			// indexes by score.
			int[] vals = new int[ListPlayers.Count];
			for (int i = 0; i < ListPlayers.Count; i++)
			{
				keys[i] = i;
				vals[i] = ListPlayers[i].Score;
			}
				
			// Sorts vals ascending and moves keys along with them; for scores [5, 9, 2], vals
			// becomes [2, 5, 9] and keys becomes [2, 0, 1].
			Array.Sort(vals, keys );

			// Each call walks the whole sorted list and keeps only its own team, so red is built
			// and summed before blue.
			PopulateTeamContainer(ListPlayers, keys, vals, PunTeams.Team.red);
			PopulateTeamContainer(ListPlayers, keys, vals, PunTeams.Team.blue);
			
			// update UI 
			if(_gameType == SelectedGameType.SingleMode_TDM) _roundCount.text = _score_redTeam + ":" + _score_blueTeam;
		}


		/// <summary>
		/// Reads keys from the end to get descending score: with keys [2, 0, 1], i = 0 picks index
		/// 1 (score 9), then 0, then 2. For each member of the given team it instantiates an avatar
		/// under that team's container, initialises it with sprite, score and alive flag, and adds
		/// the score to the team total.
		/// </summary>
		private void PopulateTeamContainer(List<WarriorStruct> players, int[] keys, int[] values, PunTeams.Team team)
		{
			for (int i = 0; i < players.Count; i++)
			{
				WarriorStruct player = players[keys[players.Count-1 - i]];

				if (player.TeamType == team)
				{
					var item = Instantiate(_playerAvatarPrefab);
					// Any team other than blue is placed in the red container.
					item.transform.SetParent(team == PunTeams.Team.blue ? _playerAvatarsContainer_teamBlue : _playerAvatarsContainer_teamRed );
					item.Init(SingletonObject<ObjectsFactory>.Instance.SPRITE_GetAvatar(player.AvatarID), player.Score, player.Alive);

					
					switch (team)
					{
						case PunTeams.Team.red:
							_score_redTeam += player.Score;
							break;
						case PunTeams.Team.blue:
							_score_blueTeam += player.Score;
							break;
					}
				}
			}
		}
		
		
		
		
		
		
		/// <summary>
		/// Per-warrior snapshot collected from either a Photon player or a bot so both can be
		/// sorted together.
		/// </summary>
		private struct WarriorStruct
		{
			public int Score;
			public string NickName;
			public int AvatarID;
			public PunTeams.Team TeamType;
			public bool Alive;
		}
	}
}
