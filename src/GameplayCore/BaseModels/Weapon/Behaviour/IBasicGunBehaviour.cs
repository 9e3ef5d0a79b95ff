using eSavca.StateMachine;
using UnityEngine;

namespace GameplayCore.BaseModels.Weapon.Behaviour
{
    /// <summary>
    /// The gun states (ReadyToFire/FirePerform/LoadingBullet/ReloadMagazine), as AGun calls them.
    /// </summary>
    public interface IBasicGunBehaviour : IBaseState
    {
        void TryToFire(Vector2 attackJoystickValue, int FamID);
        void OnFrameUpdate();
        void OnUnpressJoystick(Vector2 attackJoystickValue, int FamID);
        void DoReloadMagazine();
    }
}
