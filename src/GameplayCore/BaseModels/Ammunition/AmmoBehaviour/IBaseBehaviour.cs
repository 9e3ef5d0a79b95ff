using eSavca.StateMachine;
using GameplayCore.BaseModels.GameObj;

namespace GameplayCore.BaseModels.Ammunition.AmmoBehaviour
{
    /// <summary>
    /// The flight states of an ammo (Flying/OnExplodingByHit), as ABaseAmmo calls them.
    /// </summary>
    public interface IBaseBehaviour : IBaseState
    {
        void OnFrameUpdate();
        void OnFrameFixedUpdate();
        void OnSomethingHit(ATypedObject obj);
        void OnExplode(int hittedByFamID);
    }
}
