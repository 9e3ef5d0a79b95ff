using ExitGames.Client.Photon;

/// <summary>
/// The room's state flag, kept in the room property PropiertiesKeys.RoomState: true once the
/// master client's game mode has started, so other clients may load the game scene.
/// Global namespace, like Room and PropiertiesKeys, so every caller sees it without a using line.
/// </summary>
public static class RoomStateExtensions
{
    public static bool GetRoomState(this Room room)
    {
        object state = room.CustomProperties[PropiertiesKeys.RoomState];
        return state is bool && (bool)state;
    }

    public static void SendRoomState(this Room room, bool state)
    {
        room.SetCustomProperties(new Hashtable { { PropiertiesKeys.RoomState, state } });
    }
}
