/*
 * Checks that pressing the home screen's fight button starts a quick team bot match, whatever
 * Settings held before. The test stores a 300 XP profile, sets non-default mode, bots, round time
 * and map, builds a menu holding the home submenu, presses the button and waits for GameScene. It
 * then expects TDM, 5 bots, 240 seconds and Aztec, a joined Photon room with this client as
 * master, and level 3 in the player's custom properties.
 */
using Assets.Scripts.TESTS.PhotonTest;
using MainMenu.MenuBtn;
using MainMenu.Submenu.Home;
using MainMenu.Submenu.Home.Btns;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Menu
{
    public class FightTests : GameTest
    {
        /// <summary>
        /// Settings are statics that outlive the test, so they are put back before the base cleanup
        /// runs.
        /// </summary>
        public override void Dispose()
        {
            MenuScene.RestoreSettings();
            base.Dispose();
        }

        [Fact]
        public void FightStartsAQuickBotMatchInAJoinedRoom()
        {
            MenuScene.WriteProfile(DbFile, (user, root) => user["XP"] = 300);
            StartGame();
            Settings.QuickMode = false;
            Settings.CurrentGameMode = SelectedGameType.SingleMode_Casual;
            Settings.TotalBots = 1;
            Settings.RoundSeconds = 60;
            Settings.CurrentMap = MapGame.RocketJumpMap;

            SceneParts.Loader(SceneParts.Inactive("SceneLoader")).gameObject.SetActive(true);

            // The root stays inactive while parts are added, so no Awake or OnEnable runs before
            // every field is set.
            GameObject root = new GameObject("Menu");
            root.SetActive(false);
            HomeSubmenu home = MenuScene.Home(root.transform);
            MenuBtn homeBtn = MenuScene.Button(root.transform, (MenuBtnType)0, true);
            SceneParts.Set(MenuScene.Manager(root, homeBtn, home), "_TEMP_WarScene", SceneParts.Add<FirstScene>("War", root.transform));
            root.SetActive(true);
            Frames(30);

            // _fightBtn is the child that MenuScene.Anim named after the field it fills.
            EngineLoop.CallMessage(home.transform.Find("_fightBtn").GetComponent<FightBtn>(), "OnMouseDown");
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "GameScene", 300));

            Assert.True(Settings.QuickMode);
            Assert.Equal(SelectedGameType.SingleMode_TDM, Settings.CurrentGameMode);
            Assert.Equal(5, Settings.TotalBots);
            Assert.Equal(240, Settings.RoundSeconds);
            Assert.Equal(MapGame.Aztec, Settings.CurrentMap);
            Assert.True(PhotonNetwork.inRoom);
            Assert.True(PhotonNetwork.isMasterClient);
            Assert.Equal("SingleMode_TDM", PhotonNetwork.room.CustomProperties[PropiertiesKeys.GameModeKey]);
            Assert.Equal(3, PhotonNetwork.player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_Level]]);
        }
    }
}
