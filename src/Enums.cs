/// <summary>
/// Values come from declaration order, so inserting or reordering members renumbers all later ones.
/// </summary>
public enum WeaponSkinsType
{
    /// <summary>
    /// Zero, so an unset field reads as None.
    /// </summary>
    None,
    AK47_default,
    AK47_01,
    AK47_02,
    AK47_EmptySlot03,
    AK47_EmptySlot04,
    AK47_EmptySlot05,
    AK47_EmptySlot06,
    AK47_EmptySlot07,
    AK47_EmptySlot08,
    AK47_EmptySlot09,
    AK47_EmptySlot10,
    AWP_default,
    AWP_EmptySlot01,
    AWP_EmptySlot02,
    AWP_EmptySlot03,
    AWP_EmptySlot04,
    AWP_EmptySlot05,
    AWP_EmptySlot06,
    AWP_EmptySlot07,
    AWP_EmptySlot08,
    AWP_EmptySlot09,
    AWP_EmptySlot10,
    BAZOOKA_default,
    BAZOOKA_EmptySlot01,
    BAZOOKA_EmptySlot02,
    BAZOOKA_EmptySlot03,
    BAZOOKA_EmptySlot04,
    BAZOOKA_EmptySlot05,
    BAZOOKA_EmptySlot06,
    BAZOOKA_EmptySlot07,
    BAZOOKA_EmptySlot08,
    BAZOOKA_EmptySlot09,
    BAZOOKA_EmptySlot10,
    SHOTGUN_default,
    SHOTGUN_EmptySlot01,
    SHOTGUN_EmptySlot02,
    SHOTGUN_EmptySlot03,
    SHOTGUN_EmptySlot04,
    SHOTGUN_EmptySlot05,
    SHOTGUN_EmptySlot06,
    SHOTGUN_EmptySlot07,
    SHOTGUN_EmptySlot08,
    SHOTGUN_EmptySlot09,
    SHOTGUN_EmptySlot10,
    SHOTGUN_EmptySlot11
}

/// <summary>
/// Order differs from the skin groups above.
/// </summary>
public enum WeaponType
{
    None,
    ShotGun,
    AWP,
    AK47,
    Bazooka
}

/// <summary>
/// Game events sent through GameStream&lt;DispatchedType&gt; and ERespond; held only in memory.
/// </summary>
public enum DispatchedType
{
    Process_End,
    Global_UI_LoadingInfo,
    Global_UI_AlertMsg,
    Global_TimingRefresh,
    UI_Btn_Click,
    UI_Btn_Down,
    UI_Btn_Up,
    UI_Btn_OK,
    UI_Btn_Cancel,
    UI_ModalWindow_Open,
    UI_ModalWindow_Close,
    UI_onAvatarSelected,
    UI_JetPackActivator_ON,
    UI_JetPackActivator_OFF,
    UI_AttackCtrl_MeleeAttack_Pressed,
    UI_AttackCtrl_MeleeAttack_Released,
    UI_AttackCtrl_SpecialAttack_Pressed,
    UI_AttackCtrl_SpecialAttack_Released,
    UI_AttackCtrl_Reload,
    Firebase_DB_InitDone,
    Firebase_DB_Buildversion_Mismatch,
    Firebase_DB_InitFail,
    Firebase_Transaction_Done,
    Firebase_Transaction_Fail,
    Appodeal_RewardEnd,
    UserData_OnCurrencyValue,
    UserData_OnTempCurrencyValue,
    UserData_CurrentMagazAmmu,
    UserData_TotalAmmu,
    GameMode_UpdateStateRequest,
    GameMode_OnReward,
    GameMode_OnNewTimeValue,
    GameMode_SyncByMaster,
    CompositeCall_OnChildAction,
    CompositeCall_ResetAll,
    CompositeCall_GetParentType,
    CompositeCall_GetParent,
    CompositeCall_GetParentFocus,
    Checkers_OnGroundTriggerEnter,
    Checkers_OnGroundTriggerExit,
    Bot_OnDeath,
    Bot_OnWipe,
    Bot_OnDirectWipe,
    MyWarrior_OnWipe,
    MyWarrior_OnDeath,
    MyWarrior_OnTouchSpecialObject
}

/// <summary>
/// The cloud stores Gold and Crystals by the names in Settings.CurrencyName.
/// </summary>
public enum CurrencyType
{
    Gold,
    Crystals,
    Reputation,
    Dollars
}

/// <summary>
/// Card rarity (spelled as the code spells it); the cloud stores it by name ("Rar").
/// </summary>
public enum WeaponRariryType
{
    None,
    Simply
}

/// <summary>
/// Skin rarity; None (0) also means "no rarity rolled" in the skin drop.
/// </summary>
public enum WeaponSkinRarityType
{
    None
}

/// <summary>
/// Stored in the cloud by name.
/// </summary>
public enum WarriorType
{
    None,
    Bull
}

/// <summary>
/// Armour sets of Settings.DragonWarriorArmorSet; stored in the cloud by name.
/// </summary>
public enum DragonArmorType
{
    None,
    GreySet_Simple,
    GreySet_Rare,
    GreySet_Epic,
    GreySet_Legendary,
    GreenSet_Simple,
    GreenSet_Rare,
    GreenSet_Epic,
    GreenSet_Legendary,
    ToxicSet_Simple,
    ToxicSet_Rare,
    ToxicSet_Epic,
    ToxicSet_Legendary
}

/// <summary>
/// Keys of Settings.AttrName.
/// </summary>
public enum PlayerAdditionalAttr
{
    CriticalChance,
    CriticalDamage,
    Luck,
    ResetCount
}

/// <summary>
/// Keys of Settings.AlertMessages.
/// </summary>
public enum AlertMsgType
{
    InDeveloping,
    NotEnoughGold,
    NotEnoughCrystals,
    NotAllowBoxOpen,
    NewItemFound
}

/// <summary>
/// Keys of Settings.PlayersAnimationDic.
/// </summary>
public enum AnimationPlayerType
{
    OnIdle,
    OnRun,
    MeleeAxeAttack
}

/// <summary>
/// Keys of Settings.WeaponFireEffectPaths.
/// </summary>
public enum FireEffectType
{
    None,
    AKBulletEffect
}

/// <summary>
/// Keys of Settings.ExplosionsPaths, in that order.
/// </summary>
public enum ExplosionType
{
    None,
    ExplodeType1,
    ExplodeType2,
    HitEffect1Beams,
    SOmobileFX_explosion,
    SOmobileFX_explosionAndText,
    Bats,
    BloodExplosion,
    JumpWave
}

/// <summary>
/// Keys of Settings.CustomPhotonData, in that order.
/// </summary>
public enum PhotonCustomDataType
{
    Player_AvatarID,
    Player_HasActiveWarrior,
    Player_TotalKills,
    Player_TotalAssists,
    Player_TotalDeaths,
    Player_Level,
    Bot_AlreadyInGame,
    Bot_XP,
    Bot_CritChance,
    Bot_CritDmg,
    Bot_Resurection,
    Bot_Armor_Type,
    Bot_Armor_Level,
    Bot_WT_s1,
    Bot_WT_s2,
    Bot_WT_s3,
    Bot_WT_s4,
    Bot_WR_s1,
    Bot_WR_s2,
    Bot_WR_s3,
    Bot_WR_s4,
    Bot_WL_s1,
    Bot_WL_s2,
    Bot_WL_s3,
    Bot_WL_s4,
    Bot_level,
    Room_MaxRounds,
    Room_CurrentRoundNumber,
    Room_TeamBlueWinsCount,
    Room_TeamRedWinsCount,
    Room_GameMode
}

public enum LevelDifficulty
{
    AutoSelect,
    VeryEasy,
    Easy,
    Normal,
    Hard,
    VeryHard
}

/// <summary>
/// LevelManager treats every name containing "SingleMode" as a single-player mode; the lobby
/// parses these names back with Enum.Parse.
/// </summary>
public enum SelectedGameType
{
    DeathMatch,
    SingleMode_Casual,
    SingleMode_TDM,
    SingleMode_DeathMatch,
    SingleMode_RockJump,
    TeamBattle
}

public enum MapGame
{
    None,
    Aztec,
    RocketJumpMap
}

/// <summary>
/// None must be 0: a gun's forced ammo of 0 means "use the gun's own ammo".
/// </summary>
public enum AmmoType
{
    None,
    Rocket,
    Bullet,
    Buckshot,
    BulletAWP,
    JumpRocket
}

public enum WeaponZoomType
{
    NoZoom,
    Laser,
    ParabolicLaser
}

public enum ChestBoxesType
{
    None,
    TYPE1,
    TYPE2,
    TYPE3
}

namespace ChestBox
{
    /// <summary>
    /// Saved in the profile with each chest slot.
    /// </summary>
    public enum ChestModeType
    {
        Idle,
        TimingCountDown,
        ReadyToOpen
    }
}

/// <summary>
/// Keys of SoundsDatabase.
/// </summary>
public enum SoundCollection
{
    Weapon_Fire_Ak47,
    Weapon_Fire_AWP,
    Weapon_Fire_Bazooka,
    Weapon_Fire_Shotgun,
    Weapon_Reload,
    Warrior_Death,
    FootStep_Grass,
    FireBurn,
    FireBurnLaunch
}

/// <summary>
/// The tables ObjectsFactory.GetDatabase loads.
/// </summary>
public enum DatabaseType
{
    Avatars,
    BorderAvatar,
    Guns,
    CardWeapon,
    GunSkins,
    ChestBox,
    RarityProps,
    RaritySkinProps,
    CardArmor,
    MapProps,
    Sounds,
    XpProgress
}

public enum PlayerAllyType
{
    MyWarrior,
    Ally,
    Enemy
}

public enum MovingDirection
{
    Unknown,
    Left,
    Right
}

/// <summary>
/// Sent as a byte in the round-end RPC; None is 0.
/// </summary>
public enum RoundEndCauseType
{
    None,
    TimeUp,
    RedTeamWin,
    BlueTeamWin,
    IsSingleMode
}

public enum GameModeStates
{
    Idle,
    AwaitingPlayers,
    Warmup,
    GameOn,
    RoundEnd,
    GameOver
}

public enum BasePlayerStates
{
    Idle,
    Run,
    Jump,
    Fly
}

public enum CardChestType
{
    Armor,
    Weapon,
    Gold
}

public enum UI_ModalWindow_Type
{
    ChestBoxInfo
}

/// <summary>
/// Set per menu button in the scene; no code names a member.
/// </summary>
public enum MenuBtnType
{
}

/// <summary>
/// Non must be 0: an unset flag reads as "not set yet".
/// </summary>
public enum FLAG_Bool
{
    Non,
    True,
    False
}

/// <summary>
/// Values are Localizator keys.
/// </summary>
public enum LocalizationTags
{
    AwaitingPlayers = 86,
    BotStatupRoundDelting = 87,
    WarmUpRoundStartDelting = 88
}

/// <summary>
/// Values are the FamilyID numbers of Settings.FamilyID_*.
/// </summary>
public enum FamilyType
{
    Object_Ground = -1,
    Object_BonusWeapon = -2,
    Object_BulletWipe = -4,
    Object_Blade = -5,
    Object_Gold = -6
}

