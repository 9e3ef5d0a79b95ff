/*
 * Holds game-wide configuration in one static class: compile-time constants for versions, family
 * IDs, score points, resource paths and animation names; mutable static fields for the current
 * match and player tuning; enum-keyed dictionaries that map game types to strings; and delegates
 * that turn stick input into yes/no movement and firing decisions. Any code reading these public
 * static members sees a change to a mutable field at once. The dictionaries and delegates are
 * built by static initializers when Settings is first touched. The alert texts are resolved
 * through the Localizator table only when their lambdas run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Localizator;
using eSavca.Reference;

#region General
public static class Settings
{
    #region Constants
    /// <summary>
    /// As const fields, GameVersion and BuildVersion are copied into reading code at compile time,
    /// so callers in other assemblies keep the old value until they are rebuilt.
    /// </summary>
    public const string GameVersion = "V9.4";
	public const string BuildVersion = "v0.2.11.1"; 

    #region Screen parametres
    public const int ScreenAspect = 1080; //Ширина игрового экрана (по нему делается масштабирование всех объектов)
    #endregion

    #region FamilyIDs
    /// <summary>
    /// All family IDs are negative and distinct, and a new one must not repeat an existing value;
    /// the object families use -1 to -6, and the two team IDs sit apart at -100 and -101.
    /// </summary>
    public const int FamilyID_Ground = -1;
    public const int FamilyID_Bonus = -2;
    public const int FamilyID_AmbientObject = -3;
    public const int FamilyID_DeathObject = -4;
    public const int FamilyID_SpecialObject = -5;
    public const int FamilyID_GoldObject = -6;
    public const int FamilyID_Team_Red = -100;
    public const int FamilyID_Team_Blue = -101;
    #endregion

    #region Score Points
    /// <summary>
    /// A kill is worth twice an assist: two kills and one assist give 2*2 + 1*1 = 5 points when
    /// both are added.
    /// </summary>
    public const int Score_ForKill = 2;
    public const int Score_ForAssist = 1;
    #endregion

    #region DataBases Paths
    /// <summary>
    /// Database paths all share the Databases/ prefix and carry no file extension; renaming an
    /// asset means changing the matching string here.
    /// </summary>
    public const string RESOURCEPATH_DATABASE_AVABORDER = "Databases/AvaBorderDatabase";
    public const string RESOURCEPATH_DATABASE_AVATARS = "Databases/AvatarsDatabase";
    public const string RESOURCEPATH_DATABASE_GUNS = "Databases/GunsDatabase";
    public const string RESOURCEPATH_DATABASE_AMMO = "Databases/AmmoDatabase";
    public const string RESOURCEPATH_DATABASE_CARDWEAPON = "Databases/CardWeaponDatabase";
    public const string RESOURCEPATH_DATABASE_CARDARMOR = "Databases/CardArmorDatabase";
    public const string RESOURCEPATH_DATABASE_CHESTDATA = "Databases/ChestBoxDatabase";
    public const string RESOURCEPATH_DATABASE_GUNSKINS = "Databases/GunsSkinsDatabase";
    public const string RESOURCEPATH_DATABASE_RARPROPS = "Databases/RarityPropsDatabase";
    public const string RESOURCEPATH_DATABASE_RARSKINPROPS = "Databases/RaritySkinsPropsDatabase";
    public const string RESOURCEPATH_DATABASE_MAPPROPS = "Databases/GameMapDatabase";
    public const string RESOURCEPATH_DATABASE_SOUNDS = "Databases/SoundsDatabase";
    public const string RESOURCEPATH_DATABASE_XP = "Databases/XpProgressDatabase";
    #endregion

    #region Warriors Paths
    public const string RESOURCEPATH_WARRIOR_BULL = "Warriors/Bull";
    #endregion

    #region BOXES
    //Закрытые сундуки:
    public const string RESOURCEPATH_BOX_CLOSED_TYPE1 = "Others/Chests/ChestType1";
    public const string RESOURCEPATH_BOX_CLOSED_TYPE2 = "Others/Chests/ChestType2";
    public const string RESOURCEPATH_BOX_CLOSED_TYPE3 = "Others/Chests/ChestType3";
    #endregion

    #region Ammo Paths
    public const string RESOURCEPATH_AMMO_ROCKET = "Ammo/Rocket";
    public const string RESOURCEPATH_AMMO_BULLET = "Ammo/Bullet";
    public const string RESOURCEPATH_AMMO_BUCKSHOT = "Ammo/Buckshot";
    public const string RESOURCEPATH_AMMO_BULLETAWP = "Ammo/BulletAWP";
    public const string RESOURCEPATH_AMMO_ROCKETJUMP = "Ammo/JumpRocket";
    #endregion

    #region Explosions Paths

    /// <summary>
    /// These explosion strings repeat values held in ExplosionsPaths below, so a moved prefab has
    /// to be updated in both places; Debris and BulletFire2 exist only as constants here.
    /// </summary>
    public const string RESOURCEPATH_EMPTY_EXPLOSION = "Explosions/EmptyObject";
    public const string RESOURCEPATH_EXPLOSION1 = "Explosions/ExplosionType1";
    public const string RESOURCEPATH_EXPLOSION2 = "Explosions/ExplosionType2";
    public const string RESOURCEPATH_EXPLOSION_HitEffect1Beams = "Explosions/HitEffect1Beams";
    public const string RESOURCEPATH_EXPLOSION_ROCKET  = "Explosions/SOmobileFX_explosion";    
    public const string RESOURCEPATH_EXPLOSION_SOmobileFX_explosionAndText = "Explosions/SOmobileFX_explosion(withtext)";
    public const string RESOURCEPATH_EXPLOSION_BATS = "Explosions/M_2D_Bat_02";
    public const string RESOURCEPATH_EXPLOSION_DEBRIS = "Explosions/Debris";
    public const string RESOURCEPATH_EXPLOSION_BLOOD = "Explosions/BloodExpl";
    public const string RESOURCEPATH_EXPLOSION_BULLETFIRE = "Explosions/BulletFire2";
    public const string RESOURCEPATH_EXPLOSION_JUMPWAVE = "Explosions/JumpWave";
    #endregion

    #region Zoom Systems Paths
    public const string RESOURCEPATH_ZOOMSYS_LASER = "ZoomSystems/AwpScope";
    public const string RESOURCEPATH_ZOOMSYS_PARALASER = "ZoomSystems/ParaLaser";
    #endregion

    #region UI Paths
    public const string RESOURCEPATH_UI_WEAPONCARD = "UI/WeaponCard";
    public const string RESOURCEPATH_UI_WEAPONCARDINFO = "UI/WeaponCardDetailed";
    public const string RESOURCEPATH_UI_SKINCARD = "UI/SkinCard";
    public const string RESOURCEPATH_UI_ARMORCARDINFO = "UI/ArmorCardDetailed";
    public const string RESOURCEPATH_UI_SKINCARDINFO = "UI/SkinCardDetailed";
    public const string RESOURCEPATH_UI_DAMAGEVIEW = "UI/Damage";
    public const string RESOURCEPATH_UI_TEXT = "UI/Text_object";
    public const string RESOURCEPATH_UI_TOUCHAIMING = "UI/TouchAiming";
    #endregion

    #region PlayerViewMapComponents Paths
    public const string RESOURCEPATH_VIEWMAP_PLAYER_ALLY = "Others/PlayerViewMapComponents/Ally";
    public const string RESOURCEPATH_VIEWMAP_PLAYER_ENEMY = "Others/PlayerViewMapComponents/Enemy";
    #endregion

    #region Others
    public const string RESOURCEPATH_HINTAIM = "Others/GunUtils/HintAim";
    /// <summary>
    /// PLAYER_SpeedRun has no initializer, so it is null until something assigns it, and member
    /// access before that throws NullReferenceException.
    /// </summary>
    public static Ref<float> PLAYER_SpeedRun;
    #endregion
    #endregion

    #region Animations
    public const string ANIMATION_GROUP_NORMAL = "normal";
    public const string ANIMATION_GROUP_AIM = "aim";
    public const string ANIMATION_GROUP_ATTACK = "attack";
    public const string ANIMATION_IDLE = "Idle";
    public const string ANIMATION_RUN = "Run_01";
    /// <summary>
    /// The jump uses three consecutive clips, Jump_01 to Jump_03, one constant each for the
    /// preparation, rise and fall stages.
    /// </summary>
    public const string ANIMATION_JUMP_PRE = "Jump_01";
    public const string ANIMATION_JUMP_GainHeight = "Jump_02";
    public const string ANIMATION_JUMP_Fall = "Jump_03";
    public const string ANIMATION_AIM_Up = "Aim_up";
    public const string ANIMATION_AIM_Down = "Aim_down";
    public const string ANIMATION_ATTACK_AXE = "Axe_01(attack)";
    public const string ANIMATION_ATTACK_SPECIAL_PART1 = "SpecialAttack_01";
    public const string ANIMATION_ATTACK_SPECIAL_PART2 = "SpecialAttack_04";
    public const string ANIMATION_ATTACK_RECOIL = "Recoil_01";
    #endregion

    //CurrentGameSettings
    public static LanguageType CurrentLanguage = LanguageType.English;
    /// <summary>
    /// These match settings are plain static fields, so they keep their values for the life of the
    /// process, and a choice made for one match carries into the next until overwritten.
    /// </summary>
    public static SelectedGameType CurrentGameMode = SelectedGameType.SingleMode_Casual;        //Задается при выборе режима игры
    public static LevelDifficulty CurrentLevelDiff = LevelDifficulty.AutoSelect;   //Режим игры(в каждом режиме свои задания)
    public static int TotalBots = 5;                            //Количество ботов для избранного режима
    /// <summary>
    /// The starting value of 240 seconds is four minutes.
    /// </summary>
    public static int RoundSeconds = 240;                        //Рассчиитывается исходя из диффикулти
    public static MapGame CurrentMap = MapGame.Aztec;
    public static bool OffLineMode = false;
    public static bool QuickMode = false;                       //Не больше time игры
    public static bool Sound3D = true;
    public static bool UseScreenAiming = false;

    #region Binded LocalUserStats
    public static float Additional_CriticalChance = 0f;        //Including all bonuses(like Pro Suit)
    public static float Additional_CriticalDamage = 0f;        //Including all bonuses(like Pro Suit)
    #endregion

    #region Custom Players Data
    /// <summary>
    /// Each PhotonCustomDataType maps to a short fixed string in three groups: player, bot and
    /// room. Bot weapon keys form three families of four slots each, twelve keys in all, so a fifth
    /// slot needs one new key per family. A repeated enum key in this or any other initializer here
    /// throws ArgumentException during static initialization, which surfaces as
    /// TypeInitializationException on first use of Settings.
    /// </summary>
    public static Dictionary<PhotonCustomDataType, string> CustomPhotonData = new Dictionary<PhotonCustomDataType, string>()
    {
        #region Player
        { PhotonCustomDataType.Player_AvatarID, "AvaID" },
        { PhotonCustomDataType.Player_HasActiveWarrior, "LfWarr" },
        { PhotonCustomDataType.Player_TotalKills, "Kills" },
        { PhotonCustomDataType.Player_TotalAssists, "Assists" },
        { PhotonCustomDataType.Player_TotalDeaths, "Deaths" },
        { PhotonCustomDataType.Player_Level, "plLvl" },
        #endregion

        #region Bot
        { PhotonCustomDataType.Bot_AlreadyInGame, "Bot_InGame" },
        { PhotonCustomDataType.Bot_XP, "Bot_XP" },
        { PhotonCustomDataType.Bot_CritChance, "Bot_CritCh" },
        { PhotonCustomDataType.Bot_CritDmg, "Bot_CritDmg" },
        { PhotonCustomDataType.Bot_Resurection, "Bot_Resurect" },
        { PhotonCustomDataType.Bot_Armor_Type, "Bot_Armor" },
        { PhotonCustomDataType.Bot_Armor_Level, "Bot_Armor_lvl" },
        { PhotonCustomDataType.Bot_WT_s1, "Bot_Weapon_sl1" },
        { PhotonCustomDataType.Bot_WT_s2, "Bot_Weapon_sl2" },
        { PhotonCustomDataType.Bot_WT_s3, "Bot_Weapon_sl3" },
        { PhotonCustomDataType.Bot_WT_s4, "Bot_Weapon_sl4" },
        { PhotonCustomDataType.Bot_WR_s1, "Bot_WRar_sl1" },
        { PhotonCustomDataType.Bot_WR_s2, "Bot_WRar_sl2" },
        { PhotonCustomDataType.Bot_WR_s3, "Bot_WRar_sl3" },
        { PhotonCustomDataType.Bot_WR_s4, "Bot_WRar_sl4" },
        { PhotonCustomDataType.Bot_WL_s1, "Bot_WLvl_sl1" },
        { PhotonCustomDataType.Bot_WL_s2, "Bot_WLvl_sl2" },
        { PhotonCustomDataType.Bot_WL_s3, "Bot_WLvl_sl3" },
        { PhotonCustomDataType.Bot_WL_s4, "Bot_WLvl_sl4" },
        { PhotonCustomDataType.Bot_level, "Bot_level" },
        #endregion

        #region Room
        { PhotonCustomDataType.Room_MaxRounds, "R_maxR" },
        { PhotonCustomDataType.Room_CurrentRoundNumber, "R_currR" },
        { PhotonCustomDataType.Room_TeamBlueWinsCount, "R_blueW" },
        { PhotonCustomDataType.Room_TeamRedWinsCount, "R_redW" },
        { PhotonCustomDataType.Room_GameMode, "R_GM" }
        #endregion
    };
    #endregion

    #region LevelsDifficultyDesc
    /// <summary>
    /// Each difficulty maps to a pair whose second value is the larger, and neighbouring pairs
    /// overlap: Easy ends at 10 while Normal starts at 9, and Hard ends at 35 while VeryHard starts
    /// at 33. AutoSelect, the default of CurrentLevelDiff, has no entry, so indexing with it throws
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<LevelDifficulty, IntVec2> LevelsDiffDesc = new Dictionary<LevelDifficulty, IntVec2>()
    {
        { LevelDifficulty.VeryEasy, new IntVec2(0, 3) },
        { LevelDifficulty.Easy, new IntVec2(2, 10) },
        { LevelDifficulty.Normal, new IntVec2(9, 15) },
        { LevelDifficulty.Hard, new IntVec2(14, 35) },
        { LevelDifficulty.VeryHard, new IntVec2(33, 50) },
    };
    #endregion

    #region Paths
    #region WeaponFireEffectsPaths
    /// <summary>
    /// Only None and AKBulletEffect have paths; indexing with any other FireEffectType value throws
    /// KeyNotFoundException, while TryGetValue returns false.
    /// </summary>
    public static Dictionary<FireEffectType, string> WeaponFireEffectPaths = new Dictionary<FireEffectType, string>()
    {
        { FireEffectType.None, "WeaponFireEffects/EmptyObject" },
        { FireEffectType.AKBulletEffect, "WeaponFireEffects/AKShootEffect" }
    };
    #endregion
    #region ExplosionsPaths
    /// <summary>
    /// None maps to the EmptyObject path instead of being left out, so a None lookup still yields a
    /// loadable path string.
    /// </summary>
    public static Dictionary<ExplosionType, string> ExplosionsPaths = new Dictionary<ExplosionType, string>()
    {
        { ExplosionType.None, "Explosions/EmptyObject" },
        { ExplosionType.ExplodeType1, "Explosions/ExplosionType1" },
        { ExplosionType.ExplodeType2, "Explosions/ExplosionType2" },
        { ExplosionType.HitEffect1Beams, "Explosions/HitEffect1Beams" },
        { ExplosionType.SOmobileFX_explosion , "Explosions/SOmobileFX_explosion" },
        { ExplosionType.SOmobileFX_explosionAndText, "Explosions/SOmobileFX_explosion(withtext)" },
        { ExplosionType.Bats, "Explosions/M_2D_Bat_02" },
        { ExplosionType.BloodExplosion, "Explosions/BloodExpl" },
        { ExplosionType.JumpWave, "Explosions/JumpWave" },
    };
    #endregion
    #endregion

    #region WarriorsAnimations
    /// <summary>
    /// Only three animation types are mapped, and these strings differ from the clip names in the
    /// Animations region.
    /// </summary>
    public static Dictionary<AnimationPlayerType, string> PlayersAnimationDic = new Dictionary<AnimationPlayerType, string>()
    {
        { AnimationPlayerType.OnIdle, "OnIdle" },
        { AnimationPlayerType.OnRun, "OnRun" },
        { AnimationPlayerType.MeleeAxeAttack, "MeleeAxe" }
    };
    #endregion

    #region Warriors Behavior Parameters
    //Параметры поведения(по сути это исходные параметры")
    #region Player
    public static float PLAYER_ForceJump = 55f;
    /// <summary>
    /// These tuning values are mutable statics rather than constants, so a change made at run time
    /// is seen by every reader.
    /// </summary>
    public static float PLAYER_JetPack_DirectionForce = 15f;
    public static float PLAYER_JetPack_UpForce = 10f;
    public static float PLAYER_JetPack_DisableUntilFuelFill = 25f;
    public static Vector2 DeltaHandsRestriction = new Vector2(1, -1);
    #endregion
    #region Bull
    /// <summary>
    /// The special attack lasts 0.8 and its cooldown is 9 in the same unit, so the cooldown is over
    /// eleven times the attack length.
    /// </summary>
    public static float PLAYER_SpecialAttack_Time = 0.8f;
    public static float PLAYER_SpecialAttack_Cooldown = 9f;
    #endregion
    #endregion

    #region ArmorsParameters
    //Шлемы можно не показывать в патриотках
    public static Dictionary<WarriorType, string[]> DragonWarriorSlots = new Dictionary<WarriorType, string[]>()
    {
        { WarriorType.Bull, new string[] { "(c)helmet", "(c)shoulder_left", "(c)shoulder_right", "(c)chest", "(c)hand_bracers_right", "(c)hand_glove_right", "(c)hand_glove_left", "(c)pants_left", "(c)pants_right", "(c)boots_left", "(c)boots_right" } }
    };
    /// <summary>
    /// All four rarities of a colour map to the same set name: GreenSet_Simple and GreenSet_Epic
    /// both give "greenSet", so rarity never changes the string. Only Bull has an entry here, as in
    /// DragonWarriorSlots above, which lists eleven slot names.
    /// </summary>
    public static Dictionary<WarriorType, Dictionary<DragonArmorType, string>> DragonWarriorArmorSet = new Dictionary<WarriorType, Dictionary<DragonArmorType, string>>()
    {
        {
            WarriorType.Bull,
            new Dictionary<DragonArmorType, string>()
            {
                { DragonArmorType.GreySet_Simple ,"graySet" },{ DragonArmorType.GreySet_Rare, "graySet" },{ DragonArmorType.GreySet_Legendary, "graySet" },{ DragonArmorType.GreySet_Epic, "graySet" },
                { DragonArmorType.GreenSet_Simple ,"greenSet" },{ DragonArmorType.GreenSet_Rare, "greenSet" },{ DragonArmorType.GreenSet_Legendary, "greenSet" },{ DragonArmorType.GreenSet_Epic, "greenSet" },
                { DragonArmorType.ToxicSet_Simple ,"toxicSet" },{ DragonArmorType.ToxicSet_Rare, "toxicSet" },{ DragonArmorType.ToxicSet_Legendary, "toxicSet" },{ DragonArmorType.ToxicSet_Epic, "toxicSet" },
            }
        }
    };
    #endregion

    #region WeaponsParameters
    //Оружие

    /// <summary>
    /// Задает для скинов имя арматуры для замены
    /// В COWBOY слитно ar_... - при замене 
    /// модели нужно искать ar_...(например 
    /// ar_aim, ar_amlet, ar_mag) для замены
    /// </summary>
    public static Dictionary<WeaponSkinsType, string> WeaponArmatureDic = new Dictionary<WeaponSkinsType, string>()
    {
        { WeaponSkinsType.SHOTGUN_default, "shotgun_skin_01" },
        { WeaponSkinsType.AWP_default , "AWP_skin_01" },
        { WeaponSkinsType.AK47_default , "AK47(gun)_skin_01" },
        { WeaponSkinsType.AK47_01 , "AK47(gun)_skin_02" },
        { WeaponSkinsType.AK47_02 , "AK47(gun)_skin_03" },
        { WeaponSkinsType.BAZOOKA_default , "bazooka_skin_01" }
    };
    #endregion

    #region AnimationConditionsFunctions
    /// <summary>
    /// Если мы зажимаем кнопку прыжка и ввыше
    /// нуля или ниже нуля(бег) по горизонтали
    /// </summary>
    public static Func<float, float, bool> CONDITION_JumpFly = delegate (float inpH, float inpV)
    {
        // True only when vertical input is above 0.75 and horizontal input lies strictly between
        // -0.75 and 0.75. For example, (0.5, 0.9) passes, (0.75, 0.9) fails on the strict bound,
        // and (0, 0.75) fails because 0.75 is not above 0.75.
        return
            inpV > 0.75f
            &&
            inpH > -0.75f
            &&
            inpH < 0.75f;
    };

    public static Func<float, float, bool> CONDITION_JetPackTurnOff = delegate (float inpH, float inpV)
    {
        // This is an exact float comparison: both axes must be precisely zero, so a stick resting
        // at 0.001 keeps the result false.
        return inpV == 0 && inpH == 0;
    };

    public static Func<float, bool> CONDITION_PlayerRUN = delegate (float inpH)
    {
        // The threshold is inclusive on either side: 0.5 and -0.5 count as running, 0.49 does not,
        // and vertical input is never consulted.
        return inpH >= 0.5f || inpH <= -0.5f;
    };
    /// <summary>
    /// Игрок не должен осуществлять перезапуск анимации бега
    /// когда жмут кнопку - надо что бы проиграно было deltaTime
    /// и игрок остановился по инерции(velocity примерно 0)
    /// </summary>
    public static Func<float, Vector2, bool> CONDITION_PlayerStopRUN = delegate (float inpH, Vector2 velocity)
    {
        // This is true on exactly zero horizontal input or on zero velocity. Unity's Vector2
        // equality allows a tiny tolerance but the float check does not, so leftover stick drift
        // depends on the velocity test.
        return inpH == 0 || velocity == Vector2.zero;
    };
    //ПРовека для стрельбы
    public static Func<Vector2, bool> CONDITION_JoystickGunFire = delegate (Vector2 attJoystickVal)
    {
        // The magnitude must exceed 0.15: (0.1, 0.1) gives about 0.141 and does not fire, while
        // (0.12, 0.1) gives about 0.156 and does.
        return attJoystickVal.magnitude > 0.15f;
    };
    #endregion

    #region Alerts
    /// <summary>
    /// Each lambda reads CurrentLanguage when it runs, not when the dictionary is built, so
    /// switching language changes the text returned afterwards. Each index must exist in that
    /// language's table, or the lookup fails.
    /// </summary>
    public static Dictionary<AlertMsgType, Ref<string>> AlertMessages = new Dictionary<AlertMsgType, Ref<string>>()
    {
        { AlertMsgType.InDeveloping, new Ref<string>(() => { return LocalizationDictionary[CurrentLanguage][23]; }) },
        { AlertMsgType.NotEnoughGold, new Ref<string>(() => { return LocalizationDictionary[CurrentLanguage][20]; }) },
        { AlertMsgType.NotEnoughCrystals, new Ref<string>(() => { return LocalizationDictionary[CurrentLanguage][19]; }) },
        { AlertMsgType.NotAllowBoxOpen, new Ref<string>(() => { return LocalizationDictionary[CurrentLanguage][21]; }) },
        { AlertMsgType.NewItemFound, new Ref<string>(() => { return LocalizationDictionary[CurrentLanguage][22]; }) }
    };
    #endregion

    #region Currency name
    /// <summary>
    /// Reputation is stored under "Ratio" rather than its enum name, so any lookup by text must use
    /// "Ratio".
    /// </summary>
    public static Dictionary<CurrencyType, string> CurrencyName = new Dictionary<CurrencyType, string>()
    {
        { CurrencyType.Crystals, "Crystals" }, { CurrencyType.Gold, "Gold" }, {CurrencyType.Reputation, "Ratio" }
    };
    #endregion
    #region Attr name
    /// <summary>
    /// Only these four attributes have names, and each is stored as a short abbreviation such as
    /// CritChn.
    /// </summary>
    public static Dictionary<PlayerAdditionalAttr, string> AttrName = new Dictionary<PlayerAdditionalAttr, string>()
    {
        { PlayerAdditionalAttr.CriticalChance, "CritChn"},
        { PlayerAdditionalAttr.CriticalDamage, "CritDmg" },
        { PlayerAdditionalAttr.Luck,"Luck" },
        { PlayerAdditionalAttr.ResetCount, "Reset"}
    };
    #endregion

    #region  GizmoShow
    /// <summary>
    /// This returns true for every position and string, so any caller gating on it always proceeds.
    /// As a public static field, it can be replaced with a filtering delegate.
    /// </summary>
    public static Func<Vector3, string, bool> GizmoShow = delegate(Vector3 pos, string dataString)
    {
        return true;
    };    
    #endregion
}
#endregion
