/*
 * Skips authentication by reporting success at once with a null user.
 */
using eSavca.Observer;
using UnityEngine;

public class Offline_NoAuth : ABaseAuth
{
    public Offline_NoAuth() { }

    public override void Connect()
    {
        DispatchEvent(new ERespond(DispatchedType.Process_End, new Pack() { Parameters = new object[2] { true, null } }));
    }
}
