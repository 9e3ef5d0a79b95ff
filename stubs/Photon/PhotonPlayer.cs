// Stand-in for Photon PUN classic: players, the room, their custom properties, teams and scores.
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's Hashtable: a dictionary whose indexer gives null for a missing key.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }
    }
}

public class PhotonPlayer
{
    public int ID { get; internal set; } = -1;
    public string NickName { get; set; } = "";
    public Hashtable CustomProperties { get; private set; } = new Hashtable();

    /// <summary>Merges the properties at once (null values remove keys) and raises OnPhotonPlayerPropertiesChanged.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null) return;
        Hashtable changed = Props.Merge(CustomProperties, propertiesToSet);
        PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, changed });
    }

}

public class Room
{
    public Hashtable CustomProperties { get; private set; } = new Hashtable();

    /// <summary>Merges the properties at once (null values remove keys) and raises OnPhotonCustomRoomPropertiesChanged.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null) return;
        Hashtable changed = Props.Merge(CustomProperties, propertiesToSet);
        PhotonNetwork.SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", changed);
    }
}

static class Props
{
    // Custom properties keep string keys only, as PUN strips the others.
    internal static Hashtable Merge(Hashtable target, Hashtable source)
    {
        Hashtable changed = new Hashtable();
        foreach (KeyValuePair<object, object> p in source)
        {
            if (!(p.Key is string)) continue;
            changed[p.Key] = p.Value;
            if (p.Value == null) target.Remove(p.Key);
            else target[p.Key] = p.Value;
        }
        return changed;
    }
}

// PUN has PunTeams.Team nested in its PunTeams component; the game also imports it with `using PunTeams;`,
// which compiles only with a namespace, so the team enum sits in a namespace of that name.
namespace PunTeams
{
    public enum Team : byte { none, red, blue }
}

/// <summary>PUN's team extensions: the team is the player's "team" custom property (a byte).</summary>
public static class TeamExtensions
{
    public static PunTeams.Team GetTeam(this PhotonPlayer player)
    {
        object teamId;
        if (player.CustomProperties.TryGetValue("team", out teamId)) return (PunTeams.Team)teamId;
        return PunTeams.Team.none;
    }

    public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
    {
        if (!PhotonNetwork.connectedAndReady)
        {
            Debug.LogWarning("JoinTeam was called in state: " + PhotonNetwork.connectionStateDetailed + ". Not connectedAndReady.");
            return;
        }
        if (player.GetTeam() != team)
            player.SetCustomProperties(new Hashtable { { "team", (byte)team } });
    }
}

/// <summary>PUN's score extensions: the score is the player's "score" custom property (an int).</summary>
public static class ScoreExtensions
{
    public static void SetScore(this PhotonPlayer player, int newScore)
    {
        player.SetCustomProperties(new Hashtable { { "score", newScore } });
    }

    public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
    {
        player.SetCustomProperties(new Hashtable { { "score", player.GetScore() + scoreToAddToCurrent } });
    }

    public static int GetScore(this PhotonPlayer player)
    {
        object score;
        if (player.CustomProperties.TryGetValue("score", out score)) return (int)score;
        return 0;
    }
}
