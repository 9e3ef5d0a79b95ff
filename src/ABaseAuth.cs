/*
 * Base for sign-in providers: subclasses override the empty Unity lifecycle hooks as needed and
 * implement Connect to start authentication.
 */
using eSavca.Observer;
using eSavca.Observer.Unity;
using UnityEngine;


public abstract class ABaseAuth : EMonoBehaviour
{
    protected ABaseAuth() { }

    protected virtual void Awake() { }
    protected virtual void Start() { }
    protected virtual void Update() { }
    protected virtual void OnEnable() { }
    protected virtual void OnDisable() { }


    public abstract void Connect();
}
