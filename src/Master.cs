/*
 * Starts the game from one object that persists across scene loads. Awake sets the frame rate and
 * version label and initializes the time stamper and profile manager, reporting each step as
 * loading info. Start signs in through the Google Play auth component, and on success the Firebase
 * database component is added and connected with the user's id and name. A single handler receives
 * events from both components: database init-done sets up ads, applies rewards and user settings,
 * and loads the main scene. A final sign-in failure, a version mismatch or a database failure
 * shows an alert and ends the process.
 */
using System.Diagnostics;
using UnityEngine;
using Firebase.Auth;
using Database.PlayerData;
using eSavca.Utils.Singletons;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using Utils;
using UnityEngine.UI;

internal class Master : MonoBehaviour
{
    [SerializeField]
    private Text _versionTF;

    /// <summary>
    /// This is taken with GetComponent only once the database is ready, so the component must
    /// already be on this GameObject.
    /// </summary>
    private AppodealCtrl _appodeal;

    private FirebaseRDB _firebaseDB;

    /// <summary>
    /// Remaining retries are decremented on each failed sign-in, and a retry happens while the
    /// count stays at 0 or above, so 3 allows four attempts in all.
    /// </summary>
    private int _authMaxTries = 3;

    #region Monobehaviour
    void Awake()
    {
        Application.targetFrameRate = 60;

        _versionTF.text = "v0.2.11.1";

        // This keeps the object, and the components added to it later, alive across the scene load
        // at the end of startup.
        DontDestroyOnLoad(this.gameObject);

        GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { "Init: TimeStamper" } });
        TimeStamper.Init();

        GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { "Init: ProfManager" } });
        ProfManager.Instance.Initialize();
    }

    void Start()
    {
        TryToAuth();
    }
    #endregion

    #region Privates
    private void TryToAuth()
    {
        GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { "Authentification: Play Service" } });

        // Each attempt adds a new auth component to this GameObject and subscribes the shared
        // handler before Connect.
        ABaseAuth AuthProvider = gameObject.AddComponent<MyGooglePlayService>();
        AuthProvider.AddEventListener(OnEventHandler);
        AuthProvider.Connect();
    }

    private void OnEventHandler(object sender, ERespond e)
    {
        DispatchedType type = (DispatchedType)e.EBaseData.EnumType;

        switch (type)
        {
            case DispatchedType.Process_End:
                if (sender is ABaseAuth)
                {
                    // Process_End carries the result as Parameters[0], a bool, and Parameters[1],
                    // the FirebaseUser on success or the error string on failure.
                    Pack pack = (Pack)e.Data;
                    bool res = (bool)pack.Parameters[0];

                    if (res)
                    {
                        FirebaseUser user = (FirebaseUser)pack.Parameters[1];

                        string userID = string.Empty;
                        string userName = "player";

                        // A null user is treated as offline play, so the fixed id and the default
                        // name player are used.
                        if (user != null)
                        {
                            UnityEngine.Debug.Log("-> User loggin: " + user.DisplayName);
                            UnityEngine.Debug.Log("-> User id: " + user.UserId);
                            userID = user.UserId;
                            userName = user.DisplayName;
                        }
                        else
                        {
                            UnityEngine.Debug.Log("Offline user");
                            userID = "000000000000000";
                        }


                        GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { "Connect: Firebase BD" } });

                        _firebaseDB = gameObject.AddComponent<FirebaseRDB>();
                        // The database reports through this same handler, via the Firebase_DB_
                        // cases below.
                        _firebaseDB.AddEventListener(OnEventHandler);
                        _firebaseDB.Connect(userID, userName);
                    }
                    else
                    {
                        (sender as ABaseAuth).RemoveEventListener(OnEventHandler);

                        // The failed auth component has already been unsubscribed, and the retry
                        // after 3 seconds builds a new one.
                        --_authMaxTries;
                        if (_authMaxTries >= 0)
                        {
                            GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { "Connect: Fail. Will try again in 3 sec..." } });
                            StartCoroutine(Utils.Utils.SecondsMethod(3f, () =>
                            {
                                TryToAuth();
                            }));
                        }
                        else
                        {
                            GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { string.Empty, 0 } });

                            string error = (string)pack.Parameters[1];
                            UnityEngine.Debug.Log(">>  ERROR: " + error);

                            GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg,
                                            new Pack() { Parameters = new object[] { "GooglePlayService: FAIL TO CONNECT!!!\n(REASON:" + (string)pack.Parameters[1] + ")\nApplication will shut down in 5 seconds!", 5f } });

                            // The process is ended after 5 seconds, giving the alert time to show.
                            StartCoroutine(Utils.Utils.SecondsMethod(5f, () =>
                           {
                               //Close game
                               Process.GetCurrentProcess().Kill();
                           }));
                        }
                    }
                }
                break;

            case DispatchedType.Firebase_DB_InitDone:
                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { "Init: Appodeal" } });
                _appodeal = GetComponent<AppodealCtrl>();
                // Ads are initialized first, then the profile's reward and settings steps run, and
                // only then does the main scene start loading asynchronously.
                _appodeal.Init();

                ProfManager.Instance.DataGameProgress.TakeReward(false);

                ProfManager.Instance.DataGameProgress.UserToGameSettings();

                AsyncSceneLoader.Instance.LoadScene("Scenes/Main");
                break;

            case DispatchedType.Firebase_DB_Buildversion_Mismatch:
                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { string.Empty, 0 } });

                // For this event, Data is the version string itself, not a Pack.
                string currentVersion = (string)e.Data;

                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg,
                                new Pack() { Parameters = new object[] { "Your game version is:v0.2.11.1\nCurrent game version is:" + currentVersion + "\nVersion mismatch. Please, download version of the game from GooglePlay.\nApplication will shut down in 30 seconds!", 60f } });

                // The process is killed 30 seconds after the alert is raised.
                StartCoroutine(Utils.Utils.SecondsMethod(30f, () =>
                {
                    //Close game
                    Process.GetCurrentProcess().Kill();
                }));
                break;

            // A failed read of the build version or the users leaves the database unready, so the
            // game shuts down as on a failed sign-in.
            case DispatchedType.Firebase_DB_InitFail:
                // The empty text with 0 is the same pair sent before each fatal alert in this
                // handler.
                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_LoadingInfo, new Pack() { Parameters = new object[] { string.Empty, 0 } });

                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg,
                                new Pack() { Parameters = new object[] { "Firebase BD: FAIL TO CONNECT!!!\nApplication will shut down in 5 seconds!", 5f } });

                StartCoroutine(Utils.Utils.SecondsMethod(5f, () =>
                {
                    //Close game
                    Process.GetCurrentProcess().Kill();
                }));
                break;
        }
    }
    #endregion
}
