/*
 * Signs in to Firebase without credentials and reports the outcome as a Process_End event whose
 * two parameters are a success flag and either the signed-in user or an error message.
 */
using eSavca.Observer;
using eSavca.Utils.Constants;
using Firebase.Auth;
using UnityEngine;

public class AnonymousAuth : ABaseAuth
{
    public AnonymousAuth() { }
    public override void Connect()
    {
        FirebaseAuth auth = FirebaseAuth.DefaultInstance;
        auth.SignInAnonymouslyAsync().ContinueWith(task =>
        {
            if (task.IsCanceled)
            {
                DispatchEvent(new ERespond(DispatchedType.Process_End, new Pack() { Parameters = new object[2] { false, "Firebase: SignInAnonymouslyAsync was canceled." } }));
                return;
            }
            if (task.IsFaulted)
            {
                DispatchEvent(new ERespond(DispatchedType.Process_End, new Pack() { Parameters = new object[2] { false, "Firebase: SignInAnonymouslyAsync encountered an error: " + task.Exception } }));
                return;
            }

            var user = task.Result;
            DispatchEvent(new ERespond(DispatchedType.Process_End, new Pack() { Parameters = new object[2] { true, user } }));
        });

        // Runs right after the sign-in task is started, not after it finishes, so it logs
        // whichever user was current at call time.
        Debug.Log(auth.CurrentUser);
    }

}
