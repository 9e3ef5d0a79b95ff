/// <summary>
/// Gathers fixed string keys as compile-time constants, so every use of a key shares one exact
/// spelling.
/// </summary>
public class PropiertiesKeys
{
    public const string TimeRoomKey = "TimeRoom";
    public const string GameModeKey = "GameMode";
    /// <summary>
    /// The stored text is "Map", not the constant's name.
    /// </summary>
    public const string SceneNameKey = "Map";

    /// <summary>
    /// The value "GamePerRounds" differs from the constant name.
    /// </summary>
    public const string RoomRoundKey = "GamePerRounds";

    public const string TeamSelectionKey = "AutoTeam";

    public const string Team1Score = "Team1Score";
    public const string Team2Score = "Team2Score";

    public const string TeamKey = "Team";
    public const string KillsKey = "Kills";
    public const string DeathsKey= "Deaths";
    public const string ScoreKey = "Score";


    public const string Ready = "Ready";
    public const string RoomState = "RoomState";
}
