/*
 * Signs in with Google Play Games, then exchanges the Play Games server auth code for a Firebase
 * user, reporting success or failure as Process_End events. Connect authenticates and stores the
 * code; Update polls each frame and, driven by _status, either requests a fresh code or performs
 * the Firebase sign-in once.
 */
using eSavca.Observer;
using Firebase.Auth;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;

public class MyGooglePlayService : ABaseAuth
{
    PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .RequestServerAuthCode(false)
        .RequestIdToken()
        .Build();

    private eSavca.Reference.Ref<string> _refAuthCode;
    /// <summary>
    /// The literal "empty" marks a code not yet received, which is distinct from an empty string
    /// returned by the service.
    /// </summary>
    private string _authCode = "empty";

    /// <summary>
    /// 0 means idle, 1 means a code arrived from Connect, and 2 means a refreshed code arrived;
    /// Update does nothing at 0.
    /// </summary>
    private int _status = 0;

    public override void Connect()
    {
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate(success => {
            if (success)
            {
                _status = 1;
                _authCode = PlayGamesPlatform.Instance.GetServerAuthCode();
               
            }
            else
            {
                DispatchEvent(new ERespond(DispatchedType.Process_End, new eSavca.Observer.Pack() { Parameters = new object[2] {false, "Play games: fail authenticate user !" }}));
            }
        });
    }

    protected override void Awake()
    {
        _refAuthCode = new eSavca.Reference.Ref<string>(() => { return _authCode; });
    }




    protected override void Update()
    {

        if (_status == 0) return;

        if(_refAuthCode.Value != "empty")
        {
            // Example: Connect yields "" so status 1 leads here, status drops to 0 and a forced
            // refresh is requested; its callback stores the new code and sets 2, and on the next
            // frame a non-empty code proceeds to sign-in while a second "" is reported as a
            // failure.
            if (_refAuthCode.Value == string.Empty && _status == 1)
            {
                _status = 0;
                PlayGamesPlatform.Instance.GetAnotherServerAuthCode(true, newStr =>
                {
                    _authCode = newStr;
                    _status = 2;
                });
                return;
            }
            _status = 0;

            if(_refAuthCode.Value == string.Empty)
            {
                DispatchEvent(new ERespond(DispatchedType.Process_End, new eSavca.Observer.Pack() { Parameters = new object[2] { false, "Play games: GetServerAuthCode is empty!" } }));
                return;
            }

            FirebaseAuth auth = FirebaseAuth.DefaultInstance;

            Credential credential = PlayGamesAuthProvider.GetCredential(_refAuthCode.Value);

           auth.SignInWithCredentialAsync(credential).ContinueWith(task =>
            {
                if (task.IsCanceled)
                {
                    DispatchEvent(new ERespond(DispatchedType.Process_End, new Pack() { Parameters = new object[2] { false, "Firebase: SignInWithCredentialAsync was canceled." } }));
                    return;
                }
                if (task.IsFaulted)
                {
                    DispatchEvent(new ERespond(DispatchedType.Process_End, new Pack() { Parameters = new object[2] { false, "Firebase: SignInWithCredentialAsync encountered an error: " + task.Exception } }));
                    return;
                }

                var user = task.Result;
                DispatchEvent(new ERespond(DispatchedType.Process_End, new Pack() { Parameters = new object[2] { true, user } }));
            });
        }
    }
}
