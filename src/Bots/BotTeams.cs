/*
 * Extension methods that store a bot's team under the "team" custom property. Bots with no stored
 * value read back as none. Writes happen only while connected and ready.
 */
using ExitGames.Client.Photon;
using UnityEngine;

namespace Bots
{
  public static class BotTeams
  {
     public static PunTeams.Team GetTeam(this BotPlayer player)
      {
          object value;
          if (player.CustomProperties.TryGetValue("team", out value))
          {
              return (PunTeams.Team)value;
          }
          
          return PunTeams.Team.none;
      }
      public static void SetTeam(this BotPlayer player, PunTeams.Team team)
      {
          if (!PhotonNetwork.connectedAndReady)
          {
              Debug.LogWarning("JoinTeam was called in state: " + PhotonNetwork.connectionStateDetailed + ". Not connectedAndReady.");
              return;
          }
          
          PunTeams.Team current = player.GetTeam();
          // Skips the network update when the team would not change. The team is sent as a byte.
          if (current != team)
          {
              player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { {"team", (byte)team} }, null, false);
          }
      }
  }   
}
