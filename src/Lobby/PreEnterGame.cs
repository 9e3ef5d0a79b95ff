/*
 * Waiting step before the game scene. Non-master clients take the game mode from the room, and
 * every client then loads "GameScene" once.
 */
using eSavca.Utils;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lobby
{
    public class PreEnterGame : MonoBehaviour
    {
        private bool _flag_ignoreUpdate;
        private void Awake()
        {
            if (!PhotonNetwork.isMasterClient)
            {
                var gameMode = PhotonNetwork.room.CustomProperties["GameMode"].ToString();
                // The room's "GameMode" text must name a SelectedGameType value, or Enum.Parse
                // throws.
                var gameType = (SelectedGameType)Enum.Parse(typeof(SelectedGameType), gameMode);
                Settings.CurrentGameMode = gameType;
            }
        }

        private void Update()
        {
            // The flag is set before the load starts, so the load is scheduled only once.
            if (_flag_ignoreUpdate) return; 

            if (PhotonNetwork.isMasterClient)
                LoadGameScene(true);
            else
            {
                if (PhotonNetwork.room.GetRoomState())
                    LoadGameScene();
            }
        }

        private void LoadGameScene(bool instant = false)
        {
            _flag_ignoreUpdate = true;
            // The master uses a 0.1 s delay; other clients use 1 s after GetRoomState turns true.
            StartCoroutine(Utils.Utils.SecondsMethod(instant ? 0.1f : 1f, () => SceneManager.LoadSceneAsync("GameScene")));
        }
    }
}
