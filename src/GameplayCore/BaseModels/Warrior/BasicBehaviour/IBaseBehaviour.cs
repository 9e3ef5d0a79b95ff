/*
 * Declares what every warrior movement state must answer, so its owner can pass input values,
 * switch states through the RPC_ calls, set the animation speed and report a death with the killer
 * and the weapon used.
 */
using eSavca.StateMachine;

namespace GameplayCore.BaseModels.Warrior.BasicBehaviour
{
    /// <summary>
    /// The movement states of a warrior (Idle/Run/Jump/Fly/Neutral/Death), as ABasePlayer calls them.
    /// </summary>
    public interface IBaseBehaviour : IBaseState
    {
        bool IsNeutralState { get; }
        void OnFixedUpdate(float inputHorizontalValue, float inputVerticalValue);
        void RPC_Wipe(int killerPhotonID, WeaponSkinsType weaponType, WeaponRariryType weaponRar, int weaponLevel);
        void RPC_Fly();
        void RPC_Idle();
        void RPC_Run();
        void RPC_Jump();
        void RPC_Neutral();
        void RPC_AnimSpeedSet(float animSpeed);
        void Editor_OnDrawGizmos();
    }
}
