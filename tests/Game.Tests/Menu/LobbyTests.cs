/*
 * Tests the lobby windows' setting controls against the static Settings, which Dispose restores.
 * Window<T> builds a window inactive, with a map image and one Text per named field, so the window
 * starts only when the test activates it. The quick play test steps round time, bots and map and
 * flips the mode toggles; the host test steps the map back and forth.
 */
using Lobby;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Menu
{
    public class LobbyTests : GameTest
    {
        public override void Dispose()
        {
            MenuScene.RestoreSettings();
            base.Dispose();
        }

        private static T Window<T>(params string[] texts) where T : MonoBehaviour
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T w = go.AddComponent<T>();
            SceneParts.Set(w, "_mapSprite", SceneParts.Add<Image>("Map", go.transform));
            foreach (string f in texts)
                SceneParts.Set(w, f, SceneParts.Add<Text>(f, go.transform));
            return w;
        }

        [Fact]
        public void QuickPlayWindowSetsModeRoundTimeBotsAndMap()
        {
            Settings.RoundSeconds = 240;
            Settings.TotalBots = 3;
            Settings.CurrentGameMode = SelectedGameType.SingleMode_Casual;
            QuickPlayWindow w = Window<QuickPlayWindow>("_mapDescTField", "_roundTimeTField", "_maxPlayersTField");
            Toggle team = SceneParts.Add<Toggle>("Team", w.transform), casual = SceneParts.Add<Toggle>("Casual", w.transform);
            SceneParts.Set(w, "_teamToggle", team);
            SceneParts.Set(w, "_casualToggle", casual);
            w.gameObject.SetActive(true);

            // Activation alone turns the Casual mode set above into TDM and clears the map.
            Assert.Equal(SelectedGameType.SingleMode_TDM, Settings.CurrentGameMode);
            Assert.Equal(MapGame.None, Settings.CurrentMap);

            w.ChangeRoundTime(true);
            // 240 plus one step gives 300 seconds, and the field starts with 5, the minutes.
            Assert.Equal(300, Settings.RoundSeconds);
            Assert.StartsWith("5 ", SceneParts.Shown(w, "_roundTimeTField"));

            w.ChangeMaxPlayers(true);
            Assert.Equal(5, Settings.TotalBots);
            // Bots go from 3 to 5 and the field shows 6; a second press leaves 5, the top of the
            // range.
            Assert.EndsWith(" 6", SceneParts.Shown(w, "_maxPlayersTField"));
            w.ChangeMaxPlayers(true);
            Assert.Equal(5, Settings.TotalBots);

            w.ChangeMap(true);
            Assert.Equal(MapGame.Aztec, Settings.CurrentMap);
            Assert.Equal(Localizator.LocalizationDictionary[Settings.CurrentLanguage][Database.Utils.DataUtils.GetMapData(MapGame.Aztec).NameID],
                SceneParts.Shown(w, "_mapDescTField"));

            // Turning team off gives DeathMatch; turning casual on gives Casual and forces team
            // back on, locked.
            team.isOn = false;
            Assert.Equal(SelectedGameType.SingleMode_DeathMatch, Settings.CurrentGameMode);
            casual.isOn = true;
            Assert.Equal(SelectedGameType.SingleMode_Casual, Settings.CurrentGameMode);
            Assert.True(team.isOn);
            Assert.False(team.interactable);
        }

        [Fact]
        public void HostWindowCyclesTheMapsWithoutTheRocketJumpMap()
        {
            HostWindow w = Window<HostWindow>("_mapDescTField");
            w.gameObject.SetActive(true);

            // One step back lands on Aztec, and one step forward from Aztec lands on None.
            w.ChangeMap(false);
            Assert.Equal(MapGame.Aztec, Settings.CurrentMap);
            w.ChangeMap(true);
            Assert.Equal(MapGame.None, Settings.CurrentMap);
        }
    }
}
