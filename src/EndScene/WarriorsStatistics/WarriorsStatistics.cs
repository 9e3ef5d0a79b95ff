/*
 * Builds the post-battle scoreboard. On Start it puts the stored Photon players and the bot
 * manager's bots into one list and sorts it by score, highest first. One row is made per entry
 * under the left or right container. Red team entries go left and other team entries go right,
 * each numbered within its team. Entries with no team put the first five on the left and the rest
 * on the right, numbered by overall rank. Kills, assists, deaths and avatar come from each entry's
 * Photon custom properties. In RockJump single mode a time text is added under the left column.
 */
using Database.PlayerData;
using eSavca.Utils.Singletons;
using Factory;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using eSavca;
using Database;
using eSavca.Observer;
using EndScene;
using Database.Utils;
using Bots;

namespace EndScene.WarriorsStatistics
{
    class UIWarriorLine : MonoBehaviour
    {
        [SerializeField] private Text _lineCounter;
        [SerializeField] private Image _playerAvatar;
        [SerializeField] private Text _playerNameField;
        [SerializeField] private Text _killsField;
        [SerializeField] private Text _assistsField;
        [SerializeField] private Text _deathsField;
        [SerializeField] private Text _scoreField;
        [SerializeField] private Image _highLightLine;

        /// <summary>
        /// Writes the rank followed by a dot (3 becomes "3."), fills the stats fields, and shows
        /// the highlight only for the local player's row.
        /// </summary>
        public void ShowInfo(int lineNr, string playerName, int avatarID,
                             int totalKills, int totalAssists, int totalDeaths,
                             int totalScore, bool itIsMe = false)
        {
            _lineCounter.text = lineNr + ".";
            _playerNameField.text = playerName;
            _killsField.text = totalKills.ToString();
            _assistsField.text = totalAssists.ToString();
            _deathsField.text = totalDeaths.ToString();
            _scoreField.text = totalScore.ToString();
            _highLightLine.gameObject.SetActive(itIsMe);
            _playerAvatar.sprite = SingletonObject<ObjectsFactory>.Instance.SPRITE_GetAvatar(avatarID);
        }
    }

    /// <summary>
    /// Класс вывода статистики после боя
    /// </summary>
    public class UIWarriorsStatistics : MonoBehaviour
    {
        [SerializeField] private UIWarriorLine _linePrefab;
        [SerializeField] private Transform _leftContainer;
        [SerializeField] private Transform _rightContainer;

        /// <summary>
        /// A common shape that lets Photon players and bots be sorted and shown together.
        /// </summary>
        private class PlayerData
        {
            public string NickName;
            public int GetScore;
            public PunTeams.Team Team;
            public ExitGames.Client.Photon.Hashtable CustomProperties;
            public bool ItIsMe;
        }

        private void Start()
        {
            // OfType keeps only non-null PhotonPlayer entries from the stored array.
            List<PhotonPlayer> pPlayers = SingletonEObject<ProfManager>.Instance.DataGameProgress.PlayersData.OfType<PhotonPlayer>().ToList();
            List<Bots.BotPlayer> pBotPlayers = Bots.BotManager.playerList.ToList();

            List<PlayerData> test = new List<PlayerData>();

            int playerCount = 0;
            int redCount = 0;
            int blueCount = 0;

            foreach (var pl in pPlayers)
            {
                test.Add(new PlayerData()
                {
                    GetScore = pl.GetScore(),
                    NickName = pl.NickName,
                    CustomProperties = pl.CustomProperties,
                    Team = pl.GetTeam(),
                    ItIsMe = (pl.ID == PhotonNetwork.player.ID)
                });
            }

            foreach (var pl in pBotPlayers)
            {
                test.Add(new PlayerData()
                {
                    GetScore = pl.GetScore(),
                    NickName = pl.NickName,
                    CustomProperties = pl.CustomProperties,
                    Team = pl.GetTeam(),
                    ItIsMe = false
                });
            }

            // Comparing pl2 to pl1 sorts scores in descending order. List.Sort is not stable, so
            // equal scores may appear in any order.
            test.Sort((PlayerData pl1, PlayerData pl2) =>
            {
                return pl2.GetScore.CompareTo(pl1.GetScore);
            });

            foreach (var pl in test)
            {
                // Incremented before use, so ranks start at 1. playerCount < 6 sends the first
                // five entries to the left.
                playerCount++;
                Transform target = playerCount < 6 ? _leftContainer : _rightContainer;
                if (pl.Team != PunTeams.Team.none)
                {
                    if (pl.Team == PunTeams.Team.red)
                    {
                        redCount++;
                        target = _leftContainer;
                    }
                    else
                    {
                        // Any team other than none or red counts as blue and goes right.
                        blueCount++;
                        target = _rightContainer;
                    }
                }

                ExitGames.Client.Photon.Hashtable _data = pl.CustomProperties;
                UIWarriorLine continer = Instantiate<UIWarriorLine>(_linePrefab);
                // localScale is reset after parenting so the row ignores the container's scale.
                continer.transform.SetParent(target);
                continer.transform.localScale = Vector3.one;
                continer.ShowInfo(
                   pl.Team == PunTeams.Team.none ? playerCount : (pl.Team == PunTeams.Team.red) ? redCount : blueCount,
                   pl.NickName,
                   (int)_data[Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID]],
                   (int)_data[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalKills]],
                   (int)_data[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalAssists]],
                   (int)_data[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalDeaths]],
                   pl.GetScore,
                   pl.ItIsMe
                );
            }

            if (Settings.CurrentGameMode == SelectedGameType.SingleMode_RockJump)
            {
                TimeSpan time = TimeSpan.FromSeconds(SingletonEObject<ProfManager>.Instance.DataGameProgress.TimeLeftInBattleOnLeave);
                // Hours are folded into minutes, so 3725 s shows as "62:05".
                string _msg = string.Format("{0:D2}:{1:D2}", (time.Minutes + time.Hours * 60), time.Seconds);
                GameObject TextPrefab = SingletonObject<ObjectsFactory>.Instance.GetGameObjectFromResources("UI/Text_object");
                Text _UItext = TextPrefab.GetComponent<Text>();
                _UItext.text = _msg;
                // Added after all rows, so the time text comes after them under the left
                // container.
                TextPrefab.transform.SetParent(_leftContainer);
                TextPrefab.transform.localScale = Vector3.one;
            }

        }

        private void Update()
        {

        }
    }
}
