/*
 * Rebuilds the DM scoreboard on each UpdateView. It clears the container, then gathers every
 * Photon player and every bot flagged as in game into one list. It orders the list by score,
 * highest first, and instantiates one avatar item per entry. Avatar id and alive state come from
 * custom properties looked up through Settings.CustomPhotonData.
 */
using Factory;
using eSavca.Utils.Singletons;
using GameplayCore.UI.GameModePanels;

using UnityEngine.UI;
using UnityEngine;
using System;
using Bots;
using System.Collections.Generic;
using eSavca.Utils;
using eSavca.Data;

namespace GameplayCore.UI.GameModePanels.DM
{
    public class UIDmTimePlayerView : UIBaseTimePlayersView
    {
        [SerializeField]
        private Transform _playerAvatarsContainer;

        [SerializeField]
        private UIDmPlayerAvatarItem _playerAvatarPrefab;

        public override void UpdateView()
        {
            base.UpdateView();

            // Clearing first keeps repeated updates from stacking duplicate rows.
            Utils.Utils.ClearContainer(_playerAvatarsContainer);

            //first stage
            PhotonPlayer[] players = PhotonNetwork.playerList;
            BotPlayer[] bots = BotManager.playerList;

            List<WarriorStruct> _playersList = new List<WarriorStruct>();

            //player-loop
            for (int i = 0; i < players.Length; ++i)
            {
                // Alive is true only when the stored flag equals 1. AvatarID is cast straight to
                // int from the property value.
                _playersList.Add(new WarriorStruct()
                {
                    Score = players[i].GetScore(),
                    AvatarID = (int)players[i].CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID]],
                    Alive = (int)players[i].CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]] == 1,
                    NickName = players[i].NickName
                });
            }

            //bot-loop
            for (int i = 0; i < bots.Length; ++i)
            {
                // Bots whose in-game flag is 0 are left off the board; any other value includes
                // them.
                if ((int)bots[i].CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_AlreadyInGame]] == 0)
                {
                    continue;
                }

                _playersList.Add(new WarriorStruct()
                {
                    Score = bots[i].GetScore(),
                    AvatarID = (int)bots[i].CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID]],
                    Alive = (int)bots[i].CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]] == 1,
                    NickName = bots[i].NickName
                });
            }

            //sorting
            int[] indices = new int[_playersList.Count];
            // values holds each score, paired by position with indices.
            int[] values = new int[_playersList.Count];

            for (int i = 0; i < _playersList.Count; ++i)
            {
                indices[i] = i;
                values[i] = _playersList[i].Score;
            }

            // Array.Sort(keys, items) sorts values ascending and moves indices in step. For
            // example, scores [5, 9, 2] become values [2, 5, 9] with indices [2, 0, 1]. The sort
            // is not stable, so tied scores may come out in any order.
            Array.Sort(values, indices);

            //building
            for (int i = 0; i < _playersList.Count; ++i)
            {
                // Reading from the end reverses the order to descending. With the example above, i
                // = 0 picks indices[2] = 1, the entry scoring 9.
                WarriorStruct _current = _playersList[indices[_playersList.Count - 1 - i]];

                UIDmPlayerAvatarItem playerAvaComponentItem = Instantiate<UIDmPlayerAvatarItem>(_playerAvatarPrefab);
                playerAvaComponentItem.transform.SetParent(_playerAvatarsContainer);
                // The sprite is resolved from the avatar id by the factory.
                playerAvaComponentItem.Init(SingletonObject<ObjectsFactory>.Instance.SPRITE_GetAvatar(_current.AvatarID), _current.Score, _current.NickName, _current.Alive);
            }
        }

        /// <summary>
        /// Holds one row's data; players and bots share it so they can be sorted together.
        /// </summary>
        private struct WarriorStruct
        {
            public int Score;
            public string NickName;
            public int AvatarID;
            public bool Alive;
        }
    }
}
