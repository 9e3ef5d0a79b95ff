/*
 * Keeps one player's profile in the Firebase Realtime Database in step with local game state:
 * currency, XP, nicknames, stats, attributes, weapon and armor cards, and a rating list. Connect
 * checks the remote build version and then runs InitialzationStart, which creates the user record
 * if needed, resolves child references, attaches change listeners and starts the first reads. Each
 * loader reports its key from _taskDic to a SimpleTask_Manager, whose callback dispatches
 * Firebase_DB_InitDone. After that, public methods change local copies and push them back with
 * transactions or direct writes. The stored keys are shared with the rating list and the local
 * profile from ProfManager.
 */
using Database;
using Database.PlayerData;
using Database.Utils;
using eSavca.Observer;
using eSavca.Reference;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Firebase;
using Firebase.Analytics;
using Firebase.Auth;
using Firebase.Database;
using Firebase.Unity.Editor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Utils;

/// <summary>
/// Singleton component holding cached remote values; the reference fields stay null until
/// InitialzationStart runs, so stats, cards, XP, currency and attribute calls need Connect to have
/// succeeded first.
/// </summary>
public class FirebaseRDB : SingletonEMonoBehaviour<FirebaseRDB>
{
    /// <summary>
    /// Root of the database, taken in Connect; every other reference below is built from it under
    /// users/&lt;current user ID&gt;.
    /// </summary>
    private DatabaseReference _referenceRoot;
    /// <summary>
    /// Points at users/&lt;current user ID&gt;; the six references below are its children and are
    /// set together in InitialzationStart.
    /// </summary>
    private DatabaseReference _referenceUser;
    private DatabaseReference _referenceNickNames;
    private DatabaseReference _referenceCurrency;
    private DatabaseReference _referenceXP;
    private DatabaseReference _referenceStats;
    private DatabaseReference _referenceAttr;
    private DatabaseReference _referenceCards;


    /// <summary>
    /// Running totals mirrored from the "K", "A" and "D" stat keys; UpdateStats(false) adds the
    /// pending Kills, Assists and Deaths values to these before writing.
    /// </summary>
    public int KillCount;
    public int AssistCount;
    public int DeathCount;

    /// <summary>
    /// Created in InitialzationStart with one task per _taskDic entry; loaders and listeners call
    /// OnTaskDone with their key, and its callback dispatches the init-done event.
    /// </summary>
    private SimpleTask_Manager _taskMng;
    /// <summary>
    /// Maps each load step to the string key used with the task manager; adding a step needs an
    /// enum member, an entry here and an OnTaskDone call with the same key, or the manager never
    /// receives it.
    /// </summary>
    private readonly Dictionary<FirebaseBdTasks, string> _taskDic = new Dictionary<FirebaseBdTasks, string>() 
    {
        { FirebaseBdTasks.UpdateCurrency_Gold, "updGold" },
        { FirebaseBdTasks.UpdateCurrency_Crystals, "updCryst" },
        { FirebaseBdTasks.UpdateStats, "updStat"},
        { FirebaseBdTasks.UpdateNickName, "updNick" },
        { FirebaseBdTasks.UpdateXP, "updXP" },
        { FirebaseBdTasks.UpdateAttr, "updAttr" }, 
        { FirebaseBdTasks.UpdateRegCountID, "updRegID" },
        { FirebaseBdTasks.UpdateCards, "updCards" },

    };

    public string UserNickName { get; private set; }
    /// <summary>
    /// Key of this player's node under "users"; set by Connect before anything else and used to
    /// build every user path.
    /// </summary>
    private string _currentUserID = string.Empty;
    public int UserXP { get; private set; }
    /// <summary>
    /// Filled from the database by HandleCurrency, or set to zero for both currencies by
    /// CreateNewUser; LaunchCurrencyTransaction reads it to reject results below zero.
    /// </summary>
    private Dictionary<CurrencyType, int> _currency = new Dictionary<CurrencyType, int>();
    private List<UserCard_WEAPONS> _cardsWeapon = new List<UserCard_WEAPONS>();
    private List<UserCard_ARMORS> _cardsArmor = new List<UserCard_ARMORS>();
    public Dictionary<CurrencyType, int> UserCurrency { get { return _currency; } }
    public List<UserCard_WEAPONS> AllCardsWeapon { get { return _cardsWeapon; } }
    public List<UserCard_ARMORS> AllCardsArmors { get { return _cardsArmor; } }

    /// <summary>
    /// Returns the single Bull armor card whose ID sits at position 0 of the profile's armor slot
    /// list; Single throws when no card matches or more than one does.
    /// </summary>
    public UserCard_ARMORS CardArmor_MainWagon
    {
        get
        {
            return _cardsArmor.Single(card => ProfManager.Instance.DataGameProgress.CardArmorSlot.IndexOf(card.ID) == 0
                                                && card.WarriorBelong == WarriorType.Bull);
        }
    }

    /// <summary>
    /// Bull armor cards whose ID is at slot position 1 or later; a card absent from the slot list
    /// gets index -1 from IndexOf and is left out.
    /// </summary>
    public List<UserCard_ARMORS> CardArmor_ArmorWagon
    {
        get
        {
            return _cardsArmor.Where(card => ProfManager.Instance.DataGameProgress.CardArmorSlot.IndexOf(card.ID)>0
                                                && card.WarriorBelong == WarriorType.Bull).ToList();
        }
    }

    /// <summary>
    /// Two-level counters whose inner values are summed into the running totals by
    /// UpdateStats(false) and then cleared; the meaning of the keys is set by the callers that fill
    /// them.
    /// </summary>
    public Dictionary<int, Dictionary<int, int>> Kills = new Dictionary<int, Dictionary<int, int>>();
    public Dictionary<int, Dictionary<int, int>> Assists = new Dictionary<int, Dictionary<int, int>>();
    public Dictionary<int, Dictionary<int, int>> Deaths = new Dictionary<int, Dictionary<int, int>>();

    /// <summary>
    /// Filled by HandleAttr from the "Attr" node; LaunchAttrTransaction reads the current value
    /// from here, so the key must exist before it is called.
    /// </summary>
    private Dictionary<PlayerAdditionalAttr, float> _attr = new Dictionary<PlayerAdditionalAttr, float>();
    public Dictionary<PlayerAdditionalAttr, float> UserAttr { get { return _attr; } }

    /// <summary>
    /// Read from stat "R" on load and recomputed through DataUtils on each UpdateStats(false); it
    /// is also the first part of this player's rating-list key.
    /// </summary>
    public int Rating { get; private set; }
    /// <summary>
    /// Total taken from stat "B": "0" and "1" map to fixed values, and any other string is
    /// decrypted with _encrKey and parsed as an invariant-culture float.
    /// </summary>
    public float Buyer { get; private set; }
    /// <summary>
    /// First part of the CountID value, set by ReadCountRegID; UpdateRaitingLine compares rating
    /// keys against it, and UpdateStats and AddNickName parse it as an int.
    /// </summary>
    public string PositionID { get; private set; }
    /// <summary>
    /// Key passed to B64X for both encrypting and decrypting the "B" stat, so RegBuyer and
    /// UpdateStats must use the same value.
    /// </summary>
    private string _encrKey = "ENCRYPTION_KEY_PLACEHOLDER";

    /// <summary>
    /// Starts the connection sequence for one player ID; nickPlayServ is only used as the nickname
    /// when a new user record has to be created.
    /// </summary>
    public void Connect(string ID, string nickPlayServ)
    {
        _currentUserID = ID;
        // The editor database URL is set before the root reference is taken, so the reference
        // below points at that database.
        FirebaseApp.DefaultInstance.SetEditorDatabaseUrl("https://game-database.example/");
        _referenceRoot = FirebaseDatabase.DefaultInstance.RootReference;
        // Reads the remote "BuildVersion" value first; initialisation continues only when its
        // version matches the local one, otherwise a mismatch or failure event is dispatched.
        FirebaseDatabase.DefaultInstance.GetReference("BuildVersion").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                UnityEngine.Debug.Log("---->BuildVersion: isFaulted.");
                DispatchEvent(new ERespond(DispatchedType.Firebase_DB_InitFail, null));
                return;
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                string _build = snapshot.Value.ToString();
                // The remote string is split into at least four parts: the first two become the
                // main version, the third the expansion, and the fourth the build.
                string[] mntVersion = Utils.Utils.SplitString(_build, ".");
                string mntMain = mntVersion[0] + "." + mntVersion[1];
                string mntExpance = mntVersion[2];
                string mntBuild = mntVersion[3];
                // The local version literal is split the same way so both sides can be compared
                // part by part.
                mntVersion = Utils.Utils.SplitString("v0.2.11.1", ".");
                string localMain = mntVersion[0] + "." + mntVersion[1];
                string localExpance = mntVersion[2];
                string localBuild = mntVersion[3];
                // Only main and expansion are compared, ordinally, so two versions that differ
                // only in their fourth (build) part still pass; the build parts are read but never
                // compared.
                if (String.Equals(mntMain + mntExpance, localMain + localExpance, StringComparison.Ordinal))
                {
                    InitialzationStart(nickPlayServ);
                }
                else
                {
                    // The remote build string is sent with the mismatch event so listeners can
                    // show which version the server expects.
                    DispatchEvent(new ERespond(DispatchedType.Firebase_DB_Buildversion_Mismatch, _build));
                }
            }
        });
    }

    /// <summary>
    /// Runs once the version check passes: it makes sure a user node exists, then wires references,
    /// listeners and the first reads whose completion the task manager tracks.
    /// </summary>
    private void InitialzationStart(string nickPlayServ)
    {
        // The whole "users" node is downloaded so the highest registration counter can be found
        // before a new user is created.
        FirebaseDatabase.DefaultInstance.GetReference("users").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                UnityEngine.Debug.Log("---->users isFaulted.");
                DispatchEvent(new ERespond(DispatchedType.Firebase_DB_InitFail, null));
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;

                // An empty "users" node means no players at all, so the first user is created with
                // counter 0.
                if (snapshot.Value == null) CreateNewUser(0, nickPlayServ);
                else
                {
                    // The existing counters are scanned only when this ID has no node yet; a
                    // returning player keeps the node already stored.
                    if (!((Dictionary<string, object>)snapshot.Value).ContainsKey(_currentUserID))
                    {
                        var dict = (Dictionary<string, object>)snapshot.Value;
                        int maxID = -1;
                        dict.Values.Each((valik, n) =>
                        {
                            var d = (Dictionary<string, object>)valik;
                            // Each user's CountID is split on MyUser.RegCount and its first part
                            // parsed as an int; int.Parse throws if any user's value does not
                            // start with a number.
                            int ID = int.Parse(Utils.Utils.SplitString(d["CountID"].ToString(), MyUser.RegCount)[0]);
                            if (ID > maxID)
                            {
                                maxID = ID;
                            }
                        });
                        // The new user takes the highest counter plus one; for example, existing
                        // counters 0, 3 and 5 give the new player 6.
                        CreateNewUser(maxID+ 1, nickPlayServ);
                    }
                }

                // The manager is created after any user creation has been started, and all eight
                // keys are registered before any loader below can report back.
                _taskMng = new SimpleTask_Manager(() => 
                {
                    InitializationEnd();
                });
                _taskDic.Each((localTask, count) => 
                {
                    _taskMng.AddTask(localTask.Value);
                });

                // The references are built only after the user node may have been created, so the
                // listeners and reads below target the current player's path.
                _referenceUser = _referenceRoot.Child("users").Child(_currentUserID);
                _referenceNickNames = _referenceUser.Child("NickNames");
                _referenceCurrency = _referenceUser.Child("Currency");
                _referenceXP = _referenceUser.Child("XP");
                _referenceStats = _referenceUser.Child("Statistics");
                _referenceAttr = _referenceUser.Child("Attr");
                _referenceCards = _referenceUser.Child("Cards");

                // Listeners are attached before the one-off reads; currency, nickname and
                // attribute steps are reported only from these handlers, while XP also has a
                // direct read below.
                XP_AddListener();
                NickName_AddListener();
                Currency_AddListener();
                Attr_AddListener();

                // Passing true makes the stat and card reads fill local fields and report their
                // task keys instead of pushing local changes.
                UpdateStats(true, null);
                UpdateCards(true, null);
                XP_readData();
                ReadCountRegID();
            }
        });
    }

    /// <summary>
    /// Callback given to the task manager; it only dispatches the init-done event.
    /// </summary>
    private void InitializationEnd()
    {
        DispatchEvent(new ERespond(DispatchedType.Firebase_DB_InitDone, null));
    }

    /// <summary>
    /// Builds a transaction handler that overwrites the node with the given value, whatever it
    /// held, and aborts only when the passed MutableData is null.
    /// </summary>
    private Func<MutableData, TransactionResult> SetMutable(object amount)
    {
        Func<MutableData, TransactionResult> doTransaction = (MutableData mutable) =>
        {
            if (mutable != null)
            {
                mutable.Value = amount;
                return TransactionResult.Success(mutable);
            }
            return TransactionResult.Abort();
        };
        return doTransaction;
    }
    /// <summary>
    /// Reads the whole "raiting" node and turns each entry into a Pack of real ID, registration
    /// counter, nickname and rating; entries keep the order of the returned dictionary and are
    /// neither sorted nor limited here.
    /// </summary>
    public void GetTop100(Action<List<Pack>> onResult)
    {

        // On failure only a log line is written and onResult is never called.
        FirebaseDatabase.DefaultInstance.GetReference("raiting").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                UnityEngine.Debug.Log("ERROR UpdateRaitingLine (Delete process)");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                List<Pack> tableUserRating = new List<Pack>();
                DatabaseReference reference_usres = _referenceRoot.Child("users");
                // Casting the snapshot value throws when "raiting" is empty, since a null value
                // cannot be used as a dictionary.
                Dictionary<string, object> userDic = (Dictionary<string, object>)snapshot.Value;
                userDic.Keys.Each((k, nk) =>
                {
                    // Keys have the form "<rating>_<counter>", as written by UpdateRaitingLine;
                    // for example "120_6" gives rating "120" and counter "6".
                    var split = Utils.Utils.SplitString(k, "_");
                    string rating = split[0];
                    string regCount = split[1];


                    // Each entry's "ID" and "nick" fields come from the JSON written for
                    // UserRated.
                    string realID = ((Dictionary<string, object>)userDic[k])["ID"].ToString();
                    string nick = ((Dictionary<string, object>)userDic[k])["nick"].ToString();

                    tableUserRating.Add(new Pack { Parameters = new object[] { realID, regCount, nick, rating } });
                });
                onResult(tableUserRating);
            }
        });
    }

    /// <summary>
    /// Replaces this player's entry in "raiting": every entry whose counter part equals PositionID
    /// is removed, then a new one is written under "&lt;Rating&gt;_&lt;regPos&gt;".
    /// </summary>
    private void UpdateRaitingLine(int regPos)
    {
        // Kept as a delegate so the same write runs whether the list was empty or old entries had
        // to be removed first.
        Action createRatingLine = () => 
        {
            string json = UnityEngine.JsonUtility.ToJson(new UserRated(_currentUserID, UserNickName));
            // The rating forms part of the key, so a changed rating yields a new key; for example
            // Rating 120 and counter 6 write "raiting/120_6".
            _referenceRoot.Child("raiting").Child(Rating + "_" + regPos).SetRawJsonValueAsync(json);
        };

        FirebaseDatabase.DefaultInstance.GetReference("raiting").GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                UnityEngine.Debug.Log("ERROR UpdateRaitingLine (Delete process)");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // An empty list has nothing to remove, so the entry is written straight away.
                if (snapshot.Value == null)
                {
                    createRatingLine();
                    return;
                }
                Dictionary<string, object> dict = (Dictionary<string, object>)snapshot.Value;
                // The removals are started and not awaited before the new entry is written below.
                dict.Keys.Each((k, nk) =>
                {
                    // The counter is the part after "_", compared as a string with PositionID.
                    string regCount = Utils.Utils.SplitString(k, "_")[1];
                    if (regCount == PositionID)
                        FirebaseDatabase.DefaultInstance.GetReference("raiting").Child(k).RemoveValueAsync();
                });

                createRatingLine();
            }
        });
    }

    /// <summary>
    /// Writes a fresh user node for the current ID, seeds currency, stats, cards and attributes
    /// through transactions, and resets the local profile to the default cards and skins.
    /// </summary>
    private void CreateNewUser(int userCount, string nick)
    {
        UnityEngine.Debug.Log("CREATE NEW USER!");
        // The serialized MyUser carries the nickname and the registration counter that later reads
        // parse as CountID.
        var user = new MyUser(nick, userCount);
        string json = JsonUtility.ToJson(user);

        // This write and the transactions below are started without waiting, so they may finish in
        // any order.
        _referenceRoot.Child("users").Child(_currentUserID).SetRawJsonValueAsync(json);

        // Dictionary.Add throws on a duplicate key, so this path expects _currency to be empty
        // when a user is created.
        _currency.Add(CurrencyType.Crystals, 0);
        _currency.Add(CurrencyType.Gold, 0);

        // Each child transaction only logs on failure; nothing is dispatched or retried.
        _referenceRoot.Child("users").Child(_currentUserID).Child("Currency")
            .RunTransaction(SetDefaultCurrency).ContinueWith(task => {
                if (task.Exception != null)
                {
                    UnityEngine.Debug.Log("-- CREATE USER FAIL CURRENCY ADD: " + task.Exception.ToString());
                }
                else if (task.IsCompleted)
                {
                }
            });
        _referenceRoot.Child("users").Child(_currentUserID).Child("Statistics")
            .RunTransaction(SetDefaultKDA).ContinueWith(task => {
            if (task.Exception != null)
            {
                UnityEngine.Debug.Log("-- CREATE USER FAIL Statistics ADD: " + task.Exception.ToString());
            }
            else if (task.IsCompleted)
            {
            }
        });

        _referenceRoot.Child("users").Child(_currentUserID).Child("Cards")
            .RunTransaction(SetDefaultCards).ContinueWith(task => {
                if (task.Exception != null)
                {
                    UnityEngine.Debug.Log("-- CREATE USER FAIL Cards ADD: " + task.Exception.ToString());
                }
                else if (task.IsCompleted)
                {
                }
            });

        // The local slot lists are rebuilt so their IDs match the default remote cards: weapon IDs
        // 0 to 3 and armor ID 0, as written by SetDefaultCards.
        UserData profile = ProfManager.Instance.DataGameProgress;
        profile.CurrentUsedCardIndex = 0;
        profile.CardArmorSlot.Clear();
        profile.CardWeaponSlot.Clear();
        profile.CurrentSettedSkins.Clear();
        profile.UserCollection_WeaponsSkins.Clear();
        // Weapon slot order matches the default cards, with IDs 0 to 3 used for the AK47, AWP,
        // Bazooka and ShotGun cards.
        profile.CardWeaponSlot.Add(0);
        profile.CardWeaponSlot.Add(1);
        profile.CardWeaponSlot.Add(2);
        profile.CardWeaponSlot.Add(3);
        // Armor slot 0 makes the default grey Bull armor the main card that CardArmor_MainWagon
        // returns.
        profile.CardArmorSlot.Add(0);

        // Gives each default weapon type its default skin and equips it only if the type has no
        // skin set yet.
        Action<WeaponType> setDefSkin = (WeaponType type) =>
        {
            WeaponSkinsType skin = DataUtils.GetDefaultSkin(type);
            profile.AddSkinToCollection(skin);
            if (!profile.CurrentSettedSkins.ContainsKey(type)) profile.CurrentSettedSkins.Add(type, skin);
        };

        setDefSkin(WeaponType.AK47);
        setDefSkin(WeaponType.AWP);
        setDefSkin(WeaponType.Bazooka);
        setDefSkin(WeaponType.ShotGun);

        // The profile is saved once all slot and skin changes are in place.
        ProfManager.Instance.Save();

        _referenceRoot.Child("users").Child(_currentUserID).Child("Attr")
            .RunTransaction(SetDefaultATTR).ContinueWith(task => {
                if (task.Exception != null)
                {
                    UnityEngine.Debug.Log("-- CREATE USER FAIL ATTR ADD: " + task.Exception.ToString());
                }
                else if (task.IsCompleted)
                {
                }
            });

        // The nickname is set directly here because the new node has just been written and the
        // listeners are not attached yet.
        UserNickName = nick;
        // The new player's rating entry uses the freshly assigned counter, with Rating still at
        // its current local value.
        UpdateRaitingLine(userCount);
    }


    /// <summary>
    /// Replaces whatever the Currency node held with zero gold and zero crystals, using the display
    /// names from Settings as keys.
    /// </summary>
    private TransactionResult SetDefaultCurrency(MutableData mutableData)
    {
        if (mutableData != null)
        {
            // The current value is read and then replaced, so any existing content of the node is
            // discarded.
            object a = mutableData.Value;
            a = new Dictionary<string, object> {
                { Settings.CurrencyName[CurrencyType.Gold], 0 },
                { Settings.CurrencyName[CurrencyType.Crystals], 0 },
            };
            mutableData.Value = a;
            return TransactionResult.Success(mutableData);
        }
        return TransactionResult.Abort();
    }
    /// <summary>
    /// Seeds the stat keys read by UpdateStats and written by RegCheater and RegBuyer, all at zero;
    /// "B" as 0 is later read back as the "0" case.
    /// </summary>
    private TransactionResult SetDefaultKDA(MutableData mutableData)
    {
        if (mutableData != null)
        {
            object a = mutableData.Value;
            a = new Dictionary<string, object> {
                { "R", 0 },
                { "K", 0 },
                { "A", 0 },
                { "D", 0 },
                { "B", 0 },
                { "C", 0 },
            };
            mutableData.Value = a;
            return TransactionResult.Success(mutableData);
        }
        return TransactionResult.Abort();
    }
    /// <summary>
    /// Seeds four weapon cards "Card_0" to "Card_3" and one Bull armor card "Card_0", all at level
    /// 0 with 0 points; these keys must match the slot IDs set in CreateNewUser.
    /// </summary>
    private TransactionResult SetDefaultCards(MutableData mutableData)
    {
        if (mutableData != null)
        {
            object a = mutableData.Value;
            a = new Dictionary<string, object>
            {
                { "Weapons", new Dictionary<string, object> 
                    {
                        { "Card_0", new Dictionary<string, object> 
                            {
                                { "Type", WeaponType.AK47.ToString() },
                                { "Rar", WeaponRariryType.Simply.ToString() },
                                { "Lvl", 0 },
                                { "Points", 0 },
                            }
                        },
                        { "Card_1", new Dictionary<string, object> 
                            {
                                { "Type", WeaponType.AWP.ToString() },
                                { "Rar", WeaponRariryType.Simply.ToString() },
                                { "Lvl", 0 },
                                { "Points", 0 },
                            }
                        },
                        { "Card_2", new Dictionary<string, object>
                            {
                                { "Type", WeaponType.Bazooka.ToString() },
                                { "Rar", WeaponRariryType.Simply.ToString() },
                                { "Lvl", 0 },
                                { "Points", 0 },
                            }
                        },
                        { "Card_3", new Dictionary<string, object>
                            {
                                { "Type", WeaponType.ShotGun.ToString() },
                                { "Rar", WeaponRariryType.Simply.ToString() },
                                { "Lvl", 0 },
                                { "Points", 0 }
                            }
                        },
                    }
                },
                {"Armors", new Dictionary<string, object>
                    {
                        { "Card_0", new Dictionary<string, object>
                            {
                                { "Type", DragonArmorType.GreySet_Simple.ToString() },
                                { "Warrior", WarriorType.Bull.ToString() },
                                { "Lvl", 0 },
                                { "Points", 0 },
                            }
                        },
                    }
                }
            };
            mutableData.Value = a;
            return TransactionResult.Success(mutableData);
        }
        return TransactionResult.Abort();
    }
    /// <summary>
    /// Seeds the four attribute entries under their Settings names; HandleAttr later maps these
    /// names back to PlayerAdditionalAttr values.
    /// </summary>
    private TransactionResult SetDefaultATTR(MutableData mutableData)
    {
        if (mutableData != null)
        {
            object a = mutableData.Value;
            a = new Dictionary<string, object> {
                { Settings.AttrName[PlayerAdditionalAttr.CriticalDamage], 100 },
                { Settings.AttrName[PlayerAdditionalAttr.CriticalChance], 5 },
                { Settings.AttrName[PlayerAdditionalAttr.Luck], 0 },
                { Settings.AttrName[PlayerAdditionalAttr.ResetCount], 0 },                
            };
            mutableData.Value = a;
            return TransactionResult.Success(mutableData);
        }
        return TransactionResult.Abort();
    }

    /// <summary>
    /// With fillLocalData true it loads the "Statistics" node into local fields; with false it adds
    /// pending Kills, Assists and Deaths values to the totals and writes them back. result may be
    /// null.
    /// </summary>
    public void UpdateStats(bool fillLocalData, Action<bool> result)
    {
        _referenceStats.GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                UnityEngine.Debug.Log("----> Statistics: FAULTED GET LIST");
                if (result != null) result(false);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // An empty node reports false and, in load mode, never reports the stats task to
                // the manager.
                if (snapshot.Value == null) 
                {
                    UnityEngine.Debug.Log("----> Statistics: List is EMPTY");
                    if (result != null) result(false);
                    return;
                }
                else
                {
                    // Load mode parses every stat with int.Parse, so a missing key or a
                    // non-numeric value throws inside the continuation.
                    if (fillLocalData)
                    {
                        var dict = (Dictionary<string, object>)snapshot.Value;
                        KillCount = int.Parse(dict["K"].ToString());
                        AssistCount = int.Parse(dict["A"].ToString());
                        DeathCount = int.Parse(dict["D"].ToString());
                        Rating = int.Parse(dict["R"].ToString());
                        // "B" is stored as plain "0" or "1" or as an encrypted decimal; the fixed
                        // strings are checked first so they never reach Decrypt.
                        string str_byuer = dict["B"].ToString();
                        if (str_byuer == "0")
                        {
                            Buyer = 0;
                        }
                        else if (str_byuer == "1")
                        {
                            Buyer = 1.99f;
                        }
                        else
                        {
                            // The decrypted text is parsed with invariant culture, matching the
                            // invariant format RegBuyer uses to write it.
                            Buyer = float.Parse(B64X.Decrypt(str_byuer, _encrKey), CultureInfo.InvariantCulture.NumberFormat);
                        }
                        // Only load mode reports the stats task; later syncs do not touch the task
                        // manager.
                        _taskMng.OnTaskDone(_taskDic[FirebaseBdTasks.UpdateStats]);
                    }
                    else
                    {
                        // Sync mode builds on the cached totals rather than the snapshot values,
                        // and writes a total only when the pending counters changed it.
                        int bfVal = 0;
                        //K
                        bfVal = KillCount;
                        // Every inner value is added: with KillCount 10 and Kills holding values 3
                        // and 1, KillCount becomes 14 and "K" is set to 14.
                        Kills.Each((item, count_l1) =>
                        {
                            Dictionary<string, object> killsDict = new Dictionary<string, object>();
                            item.Value.Each((vItem, count_l2) =>
                            {
                                KillCount += vItem.Value;
                            });
                        });
                        if (bfVal != KillCount) _referenceStats.Child("K").SetValueAsync(KillCount);
                        //A
                        bfVal = AssistCount;
                        Assists.Each((item, count_l1) =>
                        {
                            Dictionary<string, object> assistsDict = new Dictionary<string, object>();
                            item.Value.Each((vItem, count_l2) =>
                            {
                                AssistCount += vItem.Value;
                            });
                        });
                        if (bfVal != AssistCount) _referenceStats.Child("A").SetValueAsync(AssistCount);
                        //D
                        bfVal = DeathCount;
                        Deaths.Each((item, count_l1) =>
                        {
                            Dictionary<string, object> deathsDict = new Dictionary<string, object>();
                            item.Value.Each((vItem, count_l2) =>
                            {
                                DeathCount += vItem.Value;
                            });
                        });
                        if (bfVal != DeathCount) _referenceStats.Child("D").SetValueAsync(DeathCount);
                        //R
                        Rating = DataUtils.CalculateCurrentUserRation();
                        _referenceStats.Child("R").SetValueAsync(Rating);

                        // The pending counters are cleared so the same values are not added again
                        // on the next sync.
                        Kills.Clear();
                        Assists.Clear();
                        Deaths.Clear();

                        // int.Parse(PositionID) throws if ReadCountRegID has not yet set it.
                        UpdateRaitingLine(int.Parse(PositionID));

                    }
                    if (result != null) result(true);
                }
            }
        });
    }
    /// <summary>
    /// With fillLocalData true it builds the local card lists from the "Cards" node; with false it
    /// pushes local cards to the node. result may be null.
    /// </summary>
    public void UpdateCards(bool fillLocalData, Action<bool> result)
    {
        _referenceCards.GetValueAsync().ContinueWith(task =>
        {
            if (task.IsFaulted)
            {
                UnityEngine.Debug.Log("----> Cards: FAULTED GET LIST");
                if (result != null) result(false);
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                if (snapshot.Value == null)
                {
                    UnityEngine.Debug.Log("----> Cards: List is EMPTY");
                    if (result != null) result(false);
                    return;
                }
                else
                {
                    // Both "Weapons" and "Armors" must exist; a missing key throws
                    // KeyNotFoundException.
                    var dict = (Dictionary<string, object>)snapshot.Value;
                    var weapons = (Dictionary<string, object>)dict["Weapons"];
                    var armors = (Dictionary<string, object>)dict["Armors"];
                    // Load mode appends to the existing card lists, registers each card ID in the
                    // profile slots and makes sure each weapon type has a default skin.
                    if (fillLocalData)
                    {
                        UserData profile = ProfManager.Instance.DataGameProgress;
                        Action<WeaponType> setDefSkin = (WeaponType weapType) =>
                        {
                            WeaponSkinsType skin = DataUtils.GetDefaultSkin(weapType);
                            profile.AddSkinToCollection(skin);
                            if (!profile.CurrentSettedSkins.ContainsKey(weapType)) profile.CurrentSettedSkins.Add(weapType, skin);
                        };
                        // The card ID comes from the part of the key that SplitString returns
                        // first after splitting on "Card_", parsed as an int.
                        weapons.Each((item, count_l1) =>
                        {
                            Dictionary<string, object> d = (Dictionary<string, object>)item.Value;
                            _cardsWeapon.Add(new UserCard_WEAPONS 
                            {
                                Type = (WeaponType)Enum.Parse(typeof(WeaponType), d["Type"].ToString()),
                                RarityType = (WeaponRariryType)Enum.Parse(typeof(WeaponRariryType), d["Rar"].ToString()),
                                CurrentLevel = int.Parse(d["Lvl"].ToString()),
                                CurrentPoints = int.Parse(d["Points"].ToString()),
                                ID = int.Parse(Utils.Utils.SplitString(item.Key, "Card_")[0])
                            });
                            // An ID missing from the slot list is appended, so cards that are only
                            // remote go to the end of the slot order.
                            if (!profile.CardWeaponSlot.Contains(_cardsWeapon[_cardsWeapon.Count - 1].ID))
                                profile.CardWeaponSlot.Add(_cardsWeapon[_cardsWeapon.Count - 1].ID);

                            // Each weapon type read from the server gets its default skin,
                            // equipped only if none is set for that type.
                            setDefSkin(_cardsWeapon[_cardsWeapon.Count-1].Type);
                        });
                        // Armor cards are handled like weapons, except that no skin is added.
                        armors.Each((item, count_l1) =>
                        {
                            Dictionary<string, object> d = (Dictionary<string, object>)item.Value;
                            _cardsArmor.Add(new UserCard_ARMORS
                            {
                                Type = (DragonArmorType)Enum.Parse(typeof(DragonArmorType), d["Type"].ToString()),
                                WarriorBelong = (WarriorType)Enum.Parse(typeof(WarriorType), d["Warrior"].ToString()),
                                CurrentLevel = int.Parse(d["Lvl"].ToString()),
                                CurrentPoints = int.Parse(d["Points"].ToString()),
                                ID = int.Parse(Utils.Utils.SplitString(item.Key, "Card_")[0])
                            });
                            if (!profile.CardArmorSlot.Contains(_cardsArmor[_cardsArmor.Count - 1].ID))
                                profile.CardArmorSlot.Add(_cardsArmor[_cardsArmor.Count - 1].ID);
                        });
                        // Only load mode reports the cards task.
                        _taskMng.OnTaskDone(_taskDic[FirebaseBdTasks.UpdateCards]);
                    }
                    else
                    {
                        // Each local armor card is matched by ID against the remote keys; the
                        // first match is updated in place and unmatched cards are written as new
                        // entries.
                        _cardsArmor.Each((card, count) => 
                        {
                            bool cardDone = false;
                            foreach (KeyValuePair<string,object> item in armors)
                            {
                                // Once a match is found the rest of the loop is skipped, so only
                                // the first remote key with that ID is used.
                                if (cardDone) continue;
                                int cardID = int.Parse(Utils.Utils.SplitString(item.Key, "Card_")[0]);
                                if (cardID == card.ID)
                                {
                                    cardDone = true;
                                    Dictionary<string, object> dictInner = (Dictionary<string, object>)item.Value;
                                    int lvl = int.Parse(dictInner["Lvl"].ToString());
                                    // A local level above the remote one is set to the remote
                                    // level plus one before being written, so a sync raises the
                                    // stored level by at most one; for example remote 2 and local
                                    // 4 give 3.
                                    if (card.CurrentLevel > lvl)
                                    {
                                        card.CurrentLevel = lvl + 1;
                                        _referenceCards.Child("Armors").Child(item.Key).Child("Lvl").SetValueAsync(card.CurrentLevel);
                                    }
                                    int pts = int.Parse(dictInner["Points"].ToString());
                                    // Points are written whenever they differ, whether higher or
                                    // lower.
                                    if (card.CurrentPoints != pts)
                                        _referenceCards.Child("Armors").Child(item.Key).Child("Points").SetValueAsync(card.CurrentPoints);
                                }
                            }
                            // A local card with no remote counterpart is written whole under
                            // "Card_<ID>", the same key format the load path parses.
                            if (!cardDone)
                            {
                                string key_card = "Card_" + card.ID;
                                Dictionary<string, object> cardDict = new Dictionary<string, object>(){
                                    { "Type", card.Type.ToString() },
                                    { "Warrior", card.WarriorBelong.ToString() },
                                    { "Lvl", card.CurrentLevel },
                                    { "Points", card.CurrentPoints }
                                };
                                _referenceCards.Child("Armors").Child(key_card).SetValueAsync(cardDict);
                            }
                        });
                        // Weapon cards follow the same matching, level and points rules as armor
                        // cards, with "Rar" written in place of "Warrior".
                        _cardsWeapon.Each((card, count) => 
                        {
                            bool cardDone = false;
                            foreach (KeyValuePair<string, object> item in weapons)
                            {
                                if (cardDone) continue;
                                int cardID = int.Parse(Utils.Utils.SplitString(item.Key, "Card_")[0]);
                                if (cardID == card.ID)
                                {
                                    cardDone = true;
                                    Dictionary<string, object> dictInner = (Dictionary<string, object>)item.Value;
                                    int lvl = int.Parse(dictInner["Lvl"].ToString());
                                    if (card.CurrentLevel > lvl)
                                    {
                                        card.CurrentLevel = lvl + 1;
                                        _referenceCards.Child("Weapons").Child(item.Key).Child("Lvl").SetValueAsync(card.CurrentLevel);
                                    }
                                    int pts = int.Parse(dictInner["Points"].ToString());
                                    if (card.CurrentPoints != pts)
                                        _referenceCards.Child("Weapons").Child(item.Key).Child("Points").SetValueAsync(card.CurrentPoints);
                                }
                            }
                            if (!cardDone)
                            {
                                string key_card = "Card_" + card.ID;
                                Dictionary<string, object> cardDict = new Dictionary<string, object>(){
                                    { "Type", card.Type.ToString() },
                                    { "Rar", card.RarityType.ToString() },
                                    { "Lvl", card.CurrentLevel },
                                    { "Points", card.CurrentPoints }
                                };
                                _referenceCards.Child("Weapons").Child(key_card).SetValueAsync(cardDict);
                            }
                        });
                    }
                    if (result != null) result(true);
                }
            }
        });
    }

    /// <summary>
    /// return true if weapon not exist before and added, else return false
    /// </summary>
    public bool AddWeaponCard(WeaponType type, WeaponRariryType rarity, int points, bool avoidSave = false)
    {
        // Cards are matched by type and rarity; a match gains the points and nothing new is
        // created, and with avoidSave true neither the card sync nor the profile save runs.
        bool cardExist = false;
        _cardsWeapon.Each((card, count) => 
        {
            if (card.Type == type && card.RarityType == rarity)
            {
                // Every matching card receives the points, so duplicate type and rarity pairs
                // would each be credited.
                card.CurrentPoints += points;
                cardExist = true;
            }
        });
        if (cardExist)
        {
            if(!avoidSave) UpdateCards(false, null);
            return false;
        }
        else
        {
            List<int> cardsID = new List<int>();
            _cardsWeapon.Each((card, count) => 
            {
                cardsID.Add(card.ID);
            });
            // The new ID is one more than the highest current weapon ID; for example IDs 0, 1 and
            // 3 give 4, and an empty list gives 0.
            int id = Card_GetNextID(cardsID);

            _cardsWeapon.Add(new UserCard_WEAPONS
            {
                Type = type,
                CurrentLevel = 0,
                CurrentPoints = points,
                RarityType = rarity,
                ID = id
            });
            var profile = ProfManager.Instance.DataGameProgress;
            // The ID is appended to the weapon slots, placing the new card after all existing
            // ones.
            profile.CardWeaponSlot.Add(id);

            WeaponSkinsType skin = DataUtils.GetDefaultSkin(type);
            // The default skin for the type is added to the collection and equipped only if the
            // type has no skin yet.
            profile.AddSkinToCollection(skin, true);
            if (!profile.CurrentSettedSkins.ContainsKey(type)) profile.CurrentSettedSkins.Add(type, skin);

            // Skipping the sync here leaves the new card local only until UpdateCards(false, ...)
            // runs.
            if (!avoidSave)
            {
                UpdateCards(false, null);
                ProfManager.Instance.Save();
            }
            return true;
        }
    }
    /// <summary>
    /// Returns the last card with the given type and rarity, or null when none exists.
    /// </summary>
    public UserCard_WEAPONS GetUserCard(WeaponType weaponType, WeaponRariryType rarity)
    {
        UserCard_WEAPONS userCard = null;
        _cardsWeapon.Each((card, count) =>
        {
            if (card.Type == weaponType && card.RarityType == rarity)
            {
                userCard = card;
            }
        });
        return userCard;
    }
    /// <summary>
    /// Gives the slot position of the card with this type and rarity; Single throws when there is
    /// not exactly one such card, and the result is -1 if its ID is not in the slot list.
    /// </summary>
    public int GetCardIndex(WeaponType weaponType, WeaponRariryType rarityType)
    {
        return ProfManager.Instance.DataGameProgress.CardWeaponSlot.IndexOf(_cardsWeapon.Where(card =>
        {
            return card.Type == weaponType && card.RarityType == rarityType;
        }).Single().ID);
    }
    public void UpgradeCardToNextLevel(Ref<UserCard_WEAPONS> cardRef)
    {
        // The price and point cost come from DataUtils for the card's type, rarity and current
        // level.
        var cardData = DataUtils.GetCardLevelData(cardRef.Value.Type, cardRef.Value.RarityType, cardRef.Value.CurrentLevel);
        bool noEnoughCurrency = false;
        // Every price entry is checked before anything is deducted, so the upgrade either pays all
        // fees or does nothing; for example a 100 gold fee with 80 gold returns without changes.
        cardData.CurrencyPrice.Each((feeCurrency, count) =>
        {
            if (FirebaseRDB.Instance.UserCurrency[feeCurrency.Currency] < feeCurrency.Amount)
            {
                noEnoughCurrency = true;
            }
        });
        if (noEnoughCurrency) return;
        // Fees are taken from the local profile as negative AddCurrency amounts.
        cardData.CurrencyPrice.Each((feeCurrency, count) => ProfManager.Instance.DataGameProgress.AddCurrency(feeCurrency.Currency, feeCurrency.Amount * -1));
        // The level's point cost is subtracted and the level raised by one, then the cards are
        // synced.
        cardRef.Value.CurrentPoints -= cardData.PointsNextLevel;
        cardRef.Value.CurrentLevel += 1;
        UpdateCards(false, null);
    }

    /// <summary>
    /// return true if armor not exist before and added, else return false
    /// </summary>
    public bool AddArmorCard(WarriorType warriorType, DragonArmorType armorType, int points)
    {
        // Cards are matched by armor type and warrior; a match gains the points and syncs,
        // otherwise a card with the next free armor ID is created, slotted and saved.
        bool cardExist = false;
        _cardsArmor.Each((card, count) =>
        {
            if (card.Type == armorType && card.WarriorBelong == warriorType)
            {
                card.CurrentPoints += points;
                cardExist = true;
            }
        });
        if (cardExist)
        {
            UpdateCards(false, null);
            return false;
        }
        else
        {
            List<int> cardsID = new List<int>();
            _cardsArmor.Each((card, count) => 
            {
                cardsID.Add(card.ID);
            });

            var profile = ProfManager.Instance.DataGameProgress;
            int id = Card_GetNextID(cardsID);
            profile.CardArmorSlot.Add(id);

            _cardsArmor.Add(new UserCard_ARMORS
            {
                Type = armorType,
                CurrentLevel = 0,
                CurrentPoints = points,
                WarriorBelong = warriorType,
                ID = id
            });
            UpdateCards(false, null);
            ProfManager.Instance.Save();

            return true;
        }
    }
    /// <summary>
    /// Returns the highest ID plus one, or 0 for an empty list, because the search starts from -1.
    /// </summary>
    private int Card_GetNextID(List<int> cardIDs)
    {
        int id = -1;
        cardIDs.Each((cardID, count) => 
        {
            if (cardID > id) id = cardID;
        });
        id++;
        return id;
    }
    /// <summary>
    /// Returns the last armor card with the given warrior and type, or null.
    /// </summary>
    public UserCard_ARMORS GetUserArmorCard(WarriorType warrior, DragonArmorType armorType)
    {
        UserCard_ARMORS userCard = null;
        _cardsArmor.Each((card, count) =>
        {
            if (card.Type == armorType && card.WarriorBelong == warrior)
            {
                userCard = card;
            }
        });
        return userCard;
    }
    /// <summary>
    /// Same all-or-nothing fee check and level step as UpgradeCardToNextLevel, using the armor
    /// level data.
    /// </summary>
    public void UpgradeArmorCardToNextLevel(Ref<UserCard_ARMORS> cardRef)
    {
        var cardData = DataUtils.GetArmorCardLevelData(cardRef.Value.WarriorBelong, cardRef.Value.Type, cardRef.Value.CurrentLevel);
        bool noEnoughCurrency = false;
        cardData.CurrencyPrice.Each((feeCurrency, count) =>
        {
            if (FirebaseRDB.Instance.UserCurrency[feeCurrency.Currency] < feeCurrency.Amount)
            {
                noEnoughCurrency = true;
            }
        });
        if (noEnoughCurrency) return;
        cardData.CurrencyPrice.Each((feeCurrency, count) => ProfManager.Instance.DataGameProgress.AddCurrency(feeCurrency.Currency, feeCurrency.Amount * -1));
        cardRef.Value.CurrentPoints -= cardData.PointsNextLevel;
        cardRef.Value.CurrentLevel += 1;
        UpdateCards(false, null);
    }

    /// <summary>
    /// A zero amount returns at once without calling resultAction; otherwise resultAction is called
    /// once and must not be null.
    /// </summary>
    public void LaunchXPTransaction(int amount, Action<bool> resultAction)
    {
        if (amount == 0) return;
        // The new total is built from the cached UserXP and written as an absolute value; for
        // example 250 cached XP plus 40 writes 290.
        int currXp = UserXP;
        currXp += amount;
        _referenceXP.RunTransaction(SetMutable(currXp)).ContinueWith(task => {
            if (task.Exception != null)
            {
                UnityEngine.Debug.Log("-- FAIL XP TRANSACTIOn: " + task.Exception.ToString());
                DispatchEvent(new ERespond(DispatchedType.Firebase_Transaction_Fail, null));
                resultAction(false);
            }
            else if (task.IsCompleted)
            {
                // The cache is updated only after the transaction completes without an exception.
                UserXP = currXp;
                DispatchEvent(new ERespond(DispatchedType.Firebase_Transaction_Done, null));
                resultAction(true);
            }
        });
    }
    /// <summary>
    /// One-off read of the XP value at start-up; it reports the XP task only on success.
    /// </summary>
    private void XP_readData()
    {
        _referenceXP.GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                UnityEngine.Debug.Log("----> XP: FAULTED GET XP");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // int.Parse throws if the XP node is missing or not numeric.
                UserXP = int.Parse(snapshot.Value.ToString());
                _taskMng.OnTaskDone(_taskDic[FirebaseBdTasks.UpdateXP]);
            }
        });
    }
    /// <summary>
    /// Both added and changed events go to the same handler, which stores the value as UserXP.
    /// </summary>
    private void XP_AddListener()
    {
        _referenceXP.ChildChanged += HandleXP;
        _referenceXP.ChildAdded += HandleXP;
    }
    private void HandleXP(object sender, ChildChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            UnityEngine.Debug.LogError("XP section: " + args.DatabaseError.Message);
            return;
        }
        // Any error in the event is logged and the cached XP keeps its old value.
        UserXP = int.Parse(args.Snapshot.Value.ToString());
    }

    /// <summary>
    /// The new amount is computed from the cached balance; a result below zero is rejected before
    /// any write, for example 50 gold with -80 fails at -30.
    /// </summary>
    public void LaunchCurrencyTransaction(CurrencyType type, int amount, Action<bool> resultAction)
    {
        // The currency type must already be in _currency, or the indexer throws.
        int currCurrency = _currency[type];
        currCurrency += amount;
        if (currCurrency < 0)
        {
            DispatchEvent(new ERespond(DispatchedType.Firebase_Transaction_Fail, null));
            resultAction(false);
            return;
        }
        // The absolute value is written under the Settings name for the type; on success _currency
        // is not changed here and gets the new value through HandleCurrency.
        _referenceCurrency.Child(Settings.CurrencyName[type]).RunTransaction(SetMutable(currCurrency)).ContinueWith(task => {
            if (task.Exception != null)
            {
                UnityEngine.Debug.Log("-- FAIL CURRENCY TRANSACTIOn: " + task.Exception.ToString());
                DispatchEvent(new ERespond(DispatchedType.Firebase_Transaction_Fail, null));
                resultAction(false);
            }
            else if (task.IsCompleted)
            {
                DispatchEvent(new ERespond(DispatchedType.Firebase_Transaction_Done, null));
                resultAction(true);
            }
        });
    }
    private void Currency_AddListener()
    {
        _referenceCurrency.ChildChanged += HandleCurrency;
        _referenceCurrency.ChildAdded += HandleCurrency;
    }
    /// <summary>
    /// Maps the child key back to a CurrencyType through Settings.CurrencyName, adds or replaces
    /// the cached balance, and reports the matching currency task.
    /// </summary>
    private void HandleCurrency(object sender, ChildChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            UnityEngine.Debug.LogError("Currency section: " + args.DatabaseError.Message);
            return;
        }
        // When no name matches, FirstOrDefault yields the enum's default value, so an unknown key
        // is stored under that type.
        CurrencyType type = Settings.CurrencyName.FirstOrDefault(x => x.Value == args.Snapshot.Key).Key;
        if (!_currency.ContainsKey(type))
        {
            _currency.Add(type, int.Parse(args.Snapshot.Value.ToString()));
        }
        else
        {
            _currency[type] = int.Parse(args.Snapshot.Value.ToString());
        }
        // The task is reported again on every later change; only Crystals and Gold have task keys.
        switch (type)
        {
            case CurrencyType.Crystals: _taskMng.OnTaskDone(_taskDic[FirebaseBdTasks.UpdateCurrency_Crystals]);
                break;
            case CurrencyType.Gold: _taskMng.OnTaskDone(_taskDic[FirebaseBdTasks.UpdateCurrency_Gold]);
                break;
        }
    }

    /// <summary>
    /// Moves nickName to the end of the stored list, removing any earlier copies, then writes the
    /// list and refreshes the rating entry; for example ["a", "b"] with "a" becomes ["b", "a"].
    /// </summary>
    public void AddNickName(string nickName)
    {
        _referenceNickNames.GetValueAsync().ContinueWith(task => {
            if (task.IsFaulted)
            {
                UnityEngine.Debug.Log("----> NICK NAMES: FAULTED GET LIST");
            }
            else if (task.IsCompleted)
            {
                DataSnapshot snapshot = task.Result;
                // With an empty list nothing is written, and neither UserNickName nor the rating
                // entry changes.
                if (snapshot.Value == null)
                {
                    UnityEngine.Debug.Log("----> NICK NAMES: List is EMPTY");
                    return;
                }
                else
                {
                    // The cast expects the node to come back as a list; a keyed dictionary would
                    // throw.
                    List<object> dict = (List<object>)snapshot.Value;
                    List<string> nickNames = new List<string>();
                    dict.Each((valik, n) =>
                    {
                        if (valik.ToString() != nickName)
                        {
                            nickNames.Add(valik.ToString());
                        }
                    });
                    nickNames.Add(nickName);
                    _referenceNickNames.SetValueAsync(nickNames.ToArray());
                    // A nick already in the list raises no ChildAdded, so it is set here too.
                    UserNickName = nickName;
                    // The rating entry is rewritten so it carries the new nickname; int.Parse
                    // throws if PositionID is not set yet.
                    UpdateRaitingLine(int.Parse(PositionID));

                }
            }
        });
    }
    private void NickName_AddListener()
    {
        _referenceNickNames.ChildAdded += HandleNickNameAdded;
    }
    /// <summary>
    /// Each added list item overwrites UserNickName, so the last item delivered wins, and each one
    /// reports the nickname task.
    /// </summary>
    private void HandleNickNameAdded(object sender, ChildChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            UnityEngine.Debug.LogError("NickName section: " + args.DatabaseError.Message);
            return;
        }
        UserNickName = args.Snapshot.Value.ToString();
        _taskMng.OnTaskDone(_taskDic[FirebaseBdTasks.UpdateNickName]);
    }

    /// <summary>
    /// Unlike the currency version, no lower bound is checked and the attribute type must already
    /// be in _attr; the summed value is written as an absolute value.
    /// </summary>
    public void LaunchAttrTransaction(PlayerAdditionalAttr type, float amount, Action<bool> resultAction)
    {
        float currAttr = _attr[type];
        currAttr += amount;
        _referenceAttr.Child(Settings.AttrName[type]).RunTransaction(SetMutable(currAttr)).ContinueWith(task => {
            if (task.Exception != null)
            {
                UnityEngine.Debug.Log("-- FAIL ATTR TRANSACTIOn: " + task.Exception.ToString());
                DispatchEvent(new ERespond(DispatchedType.Firebase_Transaction_Fail, null));
                resultAction(false);
            }
            else if (task.IsCompleted)
            {
                DispatchEvent(new ERespond(DispatchedType.Firebase_Transaction_Done, null));
                resultAction(true);
            }
        });
    }
    private void Attr_AddListener()
    {
        _referenceAttr.ChildChanged += HandleAttr;
        _referenceAttr.ChildAdded += HandleAttr;
    }
    /// <summary>
    /// Maps the child key back through Settings.AttrName and stores the value with
    /// Convert.ToSingle, which accepts integer or decimal values from the snapshot.
    /// </summary>
    private void HandleAttr(object sender, ChildChangedEventArgs args)
    {
        if (args.DatabaseError != null)
        {
            UnityEngine.Debug.LogError("Attr section: " + args.DatabaseError.Message);
            return;
        }
        // An unmatched key falls back to the enum's default value, as in HandleCurrency.
        PlayerAdditionalAttr type = Settings.AttrName.FirstOrDefault(x => x.Value == args.Snapshot.Key).Key;
        if (!_attr.ContainsKey(type))
        {
            _attr.Add(type, Convert.ToSingle(args.Snapshot.Value));
        }
        else
        {
            _attr[type] = Convert.ToSingle(args.Snapshot.Value);
        }
        _taskMng.OnTaskDone(_taskDic[FirebaseBdTasks.UpdateAttr]);
    }
    /// <summary>
    /// Loads PositionID from this user's CountID using the same MyUser.RegCount split as
    /// InitialzationStart, then reports the counter task.
    /// </summary>
    private void ReadCountRegID()
    {
        _referenceUser.Child("CountID")
            .GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    UnityEngine.Debug.Log("----> CountID: FAULTED GET COUNTID");
                }
                else if (task.IsCompleted)
                {
                    DataSnapshot snapshot = task.Result;
                    PositionID = Utils.Utils.SplitString(snapshot.Value.ToString(), MyUser.RegCount)[0];
                    _taskMng.OnTaskDone(_taskDic[FirebaseBdTasks.UpdateRegCountID]);
                }
            });
    }

    /// <summary>
    /// Sets stat "C" to 1; it is written only and never read here.
    /// </summary>
    public void RegCheater()
    {
        _referenceStats.Child("C").SetValueAsync(1);
    }
    /// <summary>
    /// Adds the price to the running Buyer total and stores it as an invariant-culture string
    /// encrypted with _encrKey, which UpdateStats decrypts on load.
    /// </summary>
    public void RegBuyer(float price)
    {
        Buyer += price;
        _referenceStats.Child("B").SetValueAsync(B64X.Encrypt(Buyer.ToString(CultureInfo.InvariantCulture), _encrKey));
    }
    /// <summary>
    /// One member per load step; each is mapped to its task key in _taskDic.
    /// </summary>
    private enum FirebaseBdTasks
    {
        UpdateCurrency_Gold, UpdateCurrency_Crystals, UpdateStats, UpdateNickName, UpdateXP, UpdateAttr, UpdateRegCountID, UpdateCards
    }
}
