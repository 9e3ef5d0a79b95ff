/// <summary>
/// A player's level as worked out from XP by DataUtils.GetLevelDataByXP: the level row's data,
/// the progress inside the level and the bonuses summed over the levels passed.
/// </summary>
public struct UserLevelData
{
    public string LevelName;
    /// <summary>1-based level number.</summary>
    public int LevelNumber;
    public int Supl_Armor;
    public int Supl_Health;
    /// <summary>XP between the previous level's limit and this level's limit.</summary>
    public int LevelLength;
    /// <summary>XP gained since the previous level's limit.</summary>
    public int LevelXP;
    /// <summary>XP still needed to reach this level's limit.</summary>
    public int LevelLeft;
    public int Sum_Health;
    public int Sum_Armor;
    public int Reward_Gold;
    public int Reward_Crystals;
}
