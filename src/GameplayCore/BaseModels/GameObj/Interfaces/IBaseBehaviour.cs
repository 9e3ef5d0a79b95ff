using eSavca.StateMachine;

namespace GameplayCore.BaseModels.GameObj.Interfaces
{
    /// <summary>
    /// The hit/explode/wipe states of a dynamic object (GameObj.BasicBehaviour.ABaseBehaviour), as its owner calls them.
    /// </summary>
    public interface IBaseBehaviour : IBaseState
    {
        void OnHitDetected(ATypedObject obj, float hitForce);
        void OnHitDetected(ATypedObject obj);
        void DoWipe(bool ignoreDerived = false);
        void DoExplode();
        void DoExplode(int hittedByFamID);
    }
}
