// Stand-in for Photon PUN classic: PhotonNetwork, the game server in its offline form (one local player).
using System.Collections.Generic;
using UnityEngine;

public enum ClientState { PeerCreated, ConnectedToMaster, Joined, Disconnected }

public enum PhotonTargets { All, Others, MasterClient }

public static class PhotonNetwork
{
    static readonly PhotonPlayer localPlayer = new PhotonPlayer();
    static readonly List<GameObject> instantiated = new List<GameObject>();

    public static float BackgroundTimeout = 60f;

    public static bool connected { get; private set; }
    public static bool connectedAndReady { get { return connected; } }
    public static ClientState connectionStateDetailed { get; private set; } = ClientState.PeerCreated;
    public static Room room { get; private set; }
    public static bool inRoom { get { return room != null; } }
    public static PhotonPlayer player { get { return localPlayer; } }
    // The local player is alone in its room, so it is the master client there.
    public static bool isMasterClient { get { return room != null; } }
    public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : new PhotonPlayer[] { localPlayer }; } }
    /// <summary>
    /// This stub gives local game time, not PUN's server-synchronised time.
    /// </summary>
    public static double time { get { return Time.time; } }

    // No round trip to a server is made.
    public static int GetPing() { return 0; }

    /// <summary>
    /// In this stub the connection succeeds at once and both callbacks run before this returns,
    /// whereas PUN connects asynchronously and raises them later.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionStateDetailed);
            return false;
        }
        connected = true;
        connectionStateDetailed = ClientState.ConnectedToMaster;
        SendMonoMessage("OnConnectedToPhoton");
        SendMonoMessage("OnConnectedToMaster");
        return true;
    }

    /// <summary>
    /// The room name is ignored in this stub, while PUN sends it to the server.
    /// </summary>
    public static bool CreateRoom(string roomName)
    {
        if (!EnterRoom("CreateRoom")) return false;
        SendMonoMessage("OnCreatedRoom");
        SendMonoMessage("OnJoinedRoom");
        return true;
    }

    static bool EnterRoom(string call)
    {
        if (!connected || room != null)
        {
            Debug.LogError(call + " failed. Client is not on Master Server or not yet ready to call operations. Current state: " + connectionStateDetailed);
            return false;
        }
        room = new Room();
        localPlayer.ID = 1;
        connectionStateDetailed = ClientState.Joined;
        return true;
    }

    public static bool LeaveRoom()
    {
        if (room == null)
        {
            Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
            return false;
        }
        LeftRoomCleanup();
        connectionStateDetailed = ClientState.ConnectedToMaster;
        SendMonoMessage("OnLeftRoom");
        return true;
    }

    public static void Disconnect()
    {
        if (!connected) return;
        if (room != null) LeftRoomCleanup();
        connected = false;
        connectionStateDetailed = ClientState.Disconnected;
        SendMonoMessage("OnDisconnectedFromPhoton");
    }

    // Leaving a room destroys the objects instantiated over the network, as PUN does.
    static void LeftRoomCleanup()
    {
        foreach (GameObject go in instantiated.ToArray()) if (go != null) Object.Destroy(go);
        instantiated.Clear();
        room = null;
        localPlayer.ID = -1;
    }

    /// <summary>
    /// The group argument is ignored in this stub, unlike PUN, which sends the instantiation to
    /// that interest group.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!connected || room == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + connectionStateDetailed);
            return null;
        }
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        // The prefab's view gets its owner before the clone is made, so the clone's Awake sees it.
        PhotonView prefabView = prefab.GetComponent<PhotonView>();
        int keptOwner = 0;
        if (prefabView != null) { keptOwner = prefabView.ownerId; prefabView.ownerId = localPlayer.ID; }
        GameObject go;
        try { go = (GameObject)Object.Instantiate(prefab, position, rotation); }
        finally { if (prefabView != null) prefabView.ownerId = keptOwner; }
        PhotonView view = go.GetComponent<PhotonView>();
        if (view == null) view = go.AddComponent<PhotonView>();
        view.ownerId = localPlayer.ID;
        instantiated.Add(go);
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null) return;
        PhotonView view = targetGo.GetComponent<PhotonView>();
        if (view != null && !view.isMine)
        {
            Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + view);
            return;
        }
        instantiated.Remove(targetGo);
        Object.Destroy(targetGo);
    }

    // Calls a PUN callback by name on every live behaviour, as the SDK does with its message targets.
    internal static void SendMonoMessage(string methodName, params object[] args)
    {
        foreach (MonoBehaviour mb in EngineLoop.LiveBehaviours())
            EngineLoop.CallMessage(mb, methodName, args);
    }
}
