/*
 * Opens the arsenal and rating submenus alone, each on a profile written before StartGame, and
 * checks the text they show. The arsenal's statistics fields come from the user's XP, statistics
 * and attributes. The rating list is built from the "raiting" entries plus the player's own line.
 */
using MainMenu.Submenu.Arsenal;
using MainMenu.Submenu.Rating;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Menu
{
    public class StatisticsAndRatingTests : GameTest
    {
        [Fact]
        public void StatisticsPanelShowsTheCloudProfile()
        {
            // Stats are written into the profile file before the game starts so that the arsenal
            // reads them from the loaded profile.
            MenuScene.WriteProfile(DbFile, (user, root) =>
            {
                user["XP"] = 300;
                user["Statistics"]["K"] = 12;
                user["Statistics"]["A"] = 4;
                user["Statistics"]["D"] = 7;
                user["Statistics"]["R"] = 150;
                user["Attr"]["CritChn"] = 9;
            });
            StartGame();

            ArsenalSubmenu arsenal = MenuScene.OpenAlone(MenuScene.Arsenal);

            string Text(string f) => ((TextMesh)SceneParts.Get(arsenal, f)).text;
            Assert.Equal("Nick Name: Tester", Text("_tMesh_nickName"));
            Assert.Equal("ID: 0", Text("_tMesh_regID"));
            // 300 XP is level 3, as the XP transaction test also expects; critical damage is not
            // written here and still comes out at 100%.
            Assert.Equal("Level: 3", Text("_tMesh_level"));
            Assert.Equal("Kills: 12", Text("_tMesh_kills"));
            Assert.Equal("Assists: 4", Text("_tMesh_assists"));
            Assert.Equal("Deaths: 7", Text("_tMesh_deaths"));
            Assert.Equal("Raiting: 150", Text("_tMesh_raiting"));
            Assert.Equal("Critical Damage: 100%", Text("_tMesh_critDmg"));
            Assert.Equal("Critcal Chance: 9%", Text("_tMesh_critCh"));
        }

        [Fact]
        public void RatingListsTheTopByRatingAndThePlayersPosition()
        {
            MenuScene.WriteProfile(DbFile, (user, root) =>
            {
                // Keys take the form rating_id, so these rows rate 150 and 300.
                root["raiting"]["150_2"] = new Newtonsoft.Json.Linq.JObject { ["ID"] = "u2", ["nick"] = "Bob" };
                root["raiting"]["300_1"] = new Newtonsoft.Json.Linq.JObject { ["ID"] = "u1", ["nick"] = "Alice" };
            });
            StartGame();

            RatingSubmenu rating = MenuScene.OpenAlone(MenuScene.Rating);

            Transform items = (Transform)SceneParts.Get(rating, "_itemsContainer");
            // Two seeded rows plus the player's own, sorted by rating: Alice (300) is first and
            // Tester is last, so the player's position ends in 3.
            Assert.Equal(3, items.childCount);
            string Row(int i, string f) => SceneParts.Shown(items.GetChild(i).GetComponent<RatingLine>(), f);
            Assert.Equal("1.", Row(0, "_tfield_count"));
            Assert.Equal("Alice", Row(0, "_tfield_nick"));
            Assert.Equal("300", Row(0, "_tfield_rating"));
            Assert.Equal("Tester", Row(2, "_tfield_nick"));
            Assert.EndsWith(" 3", SceneParts.Shown(rating, "_tfield_currPosition"));
            // The loading indicator must be hidden once the list is filled.
            Assert.False(((GameObject)SceneParts.Get(rating, "_loadingGo")).activeSelf);
        }
    }
}
