/*
 * Checks the warrior plate against the profile. With 300 XP it shows level 3 and 50/250, and it
 * stores an avatar choice in PlayerPrefs and in Photon. A nickname changes only when the keyboard
 * closes with non-empty text and is not cancelled. A new nickname must reach Photon, the plate,
 * FirebaseRDB and the database file.
 */
using eSavca.Utils.Singletons;
using GameplayCore.UI.AvatarSelection;
using MainMenu.Submenu.Home.Warrior;
using Newtonsoft.Json.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Menu
{
    public class IdentityTests : GameTest
    {
        /// <summary>
        /// Builds the plate under an inactive root so its components start only after
        /// MenuScene.WarriorData has filled their fields.
        /// </summary>
        private static UIWarriorData Build()
        {
            GameObject root = new GameObject("Plate");
            root.SetActive(false);
            UIWarriorData data = MenuScene.WarriorData(root.transform);
            root.SetActive(true);
            return data;
        }

        [Fact]
        public void NicknameAvatarAndLevelBarFollowTheProfile()
        {
            MenuScene.WriteProfile(DbFile, (user, root) => user["XP"] = 300);
            StartGame();
            UIWarriorData data = Build();
            Frames(2);

            // "Tester" is the nick stored in the profile that MenuScene writes.
            Assert.Equal("Tester", PhotonNetwork.player.NickName);
            Assert.EndsWith(" 3", SceneParts.Shown(data, "_lvl"));
            Assert.Equal("50/250", SceneParts.Shown(data, "_progressLvl"));

            // Avatar: open the panel, tap the third avatar, then Done.
            data.OnCallChangeAvatar();
            Frames(1);
            Transform list = (Transform)SceneParts.Get(SceneParts.Get(data, "_avatarSelectionPanel"), "_listAvatars");
            Assert.Equal(8, list.childCount);
            // Index 2 is the third avatar, so 2 is the id expected in both stores.
            list.GetChild(2).GetComponent<Button>().onClick.Invoke();
            data.OnAvatarSelected();
            Assert.Equal(2, PlayerPrefs.GetInt("avaID"));
            Assert.Equal(2, PhotonNetwork.player.CustomProperties["AvaID"]);

            // An empty nickname is refused; a new one reaches the cloud and Photon.
            data.OnCallChangeNickname();
            // Empty text, closed without cancelling, still leaves the old nickname.
            TouchScreenKeyboard.LastOpenedForTests.CloseForTests("", false);
            Frames(2);
            Assert.Equal("Tester", PhotonNetwork.player.NickName);

            data.OnCallChangeNickname();
            TouchScreenKeyboard.LastOpenedForTests.CloseForTests("Neo", false);
            Frames(2);
            Assert.Equal("Neo", PhotonNetwork.player.NickName);
            Assert.Equal("Neo", SceneParts.Shown(data, "_nickName"));
            Assert.Equal("Neo", SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserNickName);
            // The file is read back to check the nickname list stored under user-1.
            JObject db = JObject.Parse(File.ReadAllText(DbFile));
            Assert.Contains("Neo", db["users"]["user-1"]["NickNames"].ToString());

            // Text typed and then cancelled is not applied.
            data.OnCallChangeNickname();
            TouchScreenKeyboard.LastOpenedForTests.text = "Typo";
            Frames(1);
            TouchScreenKeyboard.LastOpenedForTests.CloseForTests("Typo", true);
            Frames(2);
            Assert.Equal("Neo", PhotonNetwork.player.NickName);
            Assert.Equal("Neo", SceneParts.Shown(data, "_nickName"));
        }
    }
}
