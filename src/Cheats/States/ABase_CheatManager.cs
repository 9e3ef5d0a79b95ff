using eSavca.StateMachine;

namespace Cheats.States
{
    /// <summary>
    /// Base cheat state; its frame hook does nothing unless a state overrides it.
    /// </summary>
    public abstract class ABase_CheatManager : ABaseState<CheatManager, ABase_CheatManager, IBase_CheatManager>, IBase_CheatManager
    {
        public ABase_CheatManager(CheatManager item) : base(item)
        {
        }

        public virtual void OnFrameUpdate()
        {
        }
    }
}
