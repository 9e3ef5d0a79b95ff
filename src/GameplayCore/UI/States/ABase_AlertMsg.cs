/*
 * Base state for the UIAlertMessage state machine, with empty virtual ResetSystem and ShowMsg
 * handlers that each state overrides as needed.
 */
using eSavca.StateMachine;
using eSavca.Observer;

namespace GameplayCore.UI.States
{
    public abstract class ABase_AlertMsg : ABaseState<UIAlertMessage, ABase_AlertMsg, IBase_AlertMsg>, IBase_AlertMsg
    {
        public ABase_AlertMsg(UIAlertMessage item) : base(item)
        {
        }

        #region Implementation of IBase_AlertMsg

        public virtual void ResetSystem()
        {
        }

        public virtual void ShowMsg(Pack msgData)
        {
        }


        #endregion
    }
}
