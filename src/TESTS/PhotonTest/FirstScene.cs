using eSavca.Utils.Singletons;
using ExitGames.Client.Photon;
using Lobby;
using UnityEngine;

namespace Assets.Scripts.TESTS.PhotonTest
{
    /// <summary>
    /// Starts a match from the main menu: connects Photon, creates and joins a room for
    /// Settings.CurrentGameMode, then hands over to PreEnterGame, which loads "GameScene".
    /// </summary>
    public class FirstScene : MonoBehaviour
    {
        private bool _warCalled;

        public void ON_WAR_CALL()
        {
            _warCalled = true;
            if (PhotonNetwork.connected)
                OnConnectedToMaster();
            else
                PhotonNetwork.ConnectUsingSettings(Settings.GameVersion);
        }

        private void OnConnectedToMaster()
        {
            if (!_warCalled) return;

            // The match reads the local player's level and avatar from these properties.
            int level = Database.Utils.DataUtils.GetLevelDataByXP(SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP).LevelNumber;
            PhotonNetwork.player.SetCustomProperties(new Hashtable
            {
                { Settings.CustomPhotonData[PhotonCustomDataType.Player_Level], level },
                { Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID], PlayerPrefs.GetInt("avaID") }
            });
            PhotonNetwork.CreateRoom(null);
        }

        private void OnJoinedRoom()
        {
            if (!_warCalled) return;
            _warCalled = false;

            // Other clients read the mode under "GameMode" (PreEnterGame) and wait for the room
            // state that the master's game mode sends once it starts.
            PhotonNetwork.room.SetCustomProperties(new Hashtable { { PropiertiesKeys.GameModeKey, Settings.CurrentGameMode.ToString() } });
            PhotonNetwork.room.SendRoomState(false);

            new GameObject("PreEnterGame").AddComponent<PreEnterGame>();
        }
    }
}
