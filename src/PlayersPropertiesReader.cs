/*
 * On Start, it goes through the stored Photon players and reads each player's custom property
 * table into a local variable.
 */
using UnityEngine;
using System.Collections;
using Database.PlayerData;
using eSavca.Utils.Singletons;
using ExitGames.Client.Photon;

public class PlayersPropertiesReader : MonoBehaviour
{
    void Start()
    {
        PhotonPlayer[] _data = SingletonEObject<ProfManager>.Instance.DataGameProgress.PlayersData;

        for (int i = 0; i < _data.Length; ++i)
        {
            ExitGames.Client.Photon.Hashtable a_data = _data[i].CustomProperties;
        }
    }

 

    void Update()
    {

    }

}
