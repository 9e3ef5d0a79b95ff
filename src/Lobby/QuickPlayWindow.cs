/*
 * Drives a quick-play setup panel. Awake builds a cyclable map list, puts the first map and team
 * mode into the static Settings, draws the labels, and only then subscribes to the two toggles.
 * Each public Change method steps one Settings value, clamps or wraps it, and redraws its label.
 * Every choice goes straight into Settings, and the panel keeps only the map list and current
 * index itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Database.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Lobby {
    public class QuickPlayWindow : MonoBehaviour {
        [SerializeField]
        private Text                                _roundTimeTField;
        [SerializeField]
        private Text                                _maxPlayersTField;
        [SerializeField]
        private Image                               _mapSprite;
        [SerializeField]
        private Text                                _mapDescTField;
        [SerializeField]
        private Toggle                              _teamToggle;
        [SerializeField]
        private Toggle                              _casualToggle;

        /// <summary>
        /// Replaced in Awake by every MapGame value except RocketJumpMap, in the order
        /// Enum.GetValues returns them.
        /// </summary>
        private List<MapGame>                      _mapList = new List<MapGame>();
        private int                                _currMapIndex;

        private void Awake() {
            _mapList    = System.Enum.GetValues(typeof(MapGame)).Cast<MapGame>().ToList();
            _mapList.Remove(MapGame.RocketJumpMap);

            Settings.CurrentMap = _mapList[_currMapIndex];
            // This is set before the listeners are attached below, so it does not fire
            // OnTeamToggleChange; SetGameMode is called explicitly instead.
            _teamToggle.isOn    = true;

            ShowMaxPlayers();
            ShowRoundTime();

            SetGameMode();
            SetMapData();

            _teamToggle.onValueChanged.AddListener((a) => { OnTeamToggleChange(); });
            _casualToggle.onValueChanged.AddListener((a) => { OnCasualToggleChange(); });
        }

        public void ChangeRoundTime(bool inc) {
            // Steps by one minute. For example, 120 seconds decremented gives 60, which the lower
            // clamp returns to 120, so the value stays between 2 and 10 minutes.
            Settings.RoundSeconds += inc ? 1*60 : -1*60;
            if (Settings.RoundSeconds < 2*60) { Settings.RoundSeconds = 2*60; }
            if (Settings.RoundSeconds >10*60) { Settings.RoundSeconds =10*60; }
            ShowRoundTime();
        }

        public void ChangeMaxPlayers(bool inc) {
            // Bots move in steps of two and are clamped to 1..5. The label shows bots plus one, so
            // starting from 1 bot the displayed count goes 2, 4, 6, and an increment from 5 to 7
            // is clamped back to 5.
            Settings.TotalBots += inc ? 2 : -2;
            if (Settings.TotalBots < 1) { Settings.TotalBots = 1; }
            if (Settings.TotalBots > 5) { Settings.TotalBots = 5; }
            ShowMaxPlayers();
        }

        public void ChangeMap(bool inc) {
            _currMapIndex += inc ? 1 : -1;
            // Wraps in both directions: stepping back from 0 lands on the last map, and stepping
            // past the end returns to 0.
            if (_currMapIndex < 0) { _currMapIndex = _mapList.Count - 1; }
            if (_currMapIndex >= _mapList.Count) { _currMapIndex = 0; }
            Settings.CurrentMap = _mapList[_currMapIndex];
            SetMapData();
        }

        private void SetMapData() {
            var map         = Settings.CurrentMap;
            var mapData     = DataUtils.GetMapData(map);

            _mapSprite.sprite   = mapData.Pick;
            // The map's NameID is looked up in the current language's dictionary to fill the
            // description text.
            _mapDescTField.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][mapData.NameID];
        }

        private void OnTeamToggleChange() {
            SetGameMode();
        }

        private void OnCasualToggleChange() {
            if (_casualToggle.isOn) {
                // Casual forces the team toggle on and locks it below. If the toggle was off, this
                // change also fires OnTeamToggleChange through its listener.
                _teamToggle.isOn = true;
            }

            _teamToggle.interactable = !_casualToggle.isOn;
            SetGameMode();
        }

        private void SetGameMode() {
            // Casual takes precedence over team, so the team toggle only decides between TDM and
            // DeathMatch when casual is off.
            if (_casualToggle.isOn) {
                Settings.CurrentGameMode = SelectedGameType.SingleMode_Casual;
                return;
            }
            if (_teamToggle.isOn) {
                Settings.CurrentGameMode = SelectedGameType.SingleMode_TDM;
                return;
            }
            Settings.CurrentGameMode = SelectedGameType.SingleMode_DeathMatch;
        }

        private void ShowRoundTime() {
            // Rounds down to whole minutes, then puts the localized string at key 14 after the
            // number.
            var minutes = Mathf.FloorToInt(Settings.RoundSeconds / 60);
            _roundTimeTField.text = string.Format("{0} {1}", minutes, Localizator.LocalizationDictionary[Settings.CurrentLanguage][14]);
        }

        private void ShowMaxPlayers() {
            // The shown count is TotalBots + 1 and follows the localized string at key 59.
            _maxPlayersTField.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][59] + " " + (Settings.TotalBots+1);
        }
    }
}
