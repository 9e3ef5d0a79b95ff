/*
 * Alert idle state. It hides the text field when entered and, on ShowMsg, moves to ShowMessage,
 * passing the message pack on as that state's enable data.
 */
using eSavca.Observer;
using UnityEngine;

namespace GameplayCore.UI.States
{
    class Idle : ABase_AlertMsg
    {
        public Idle(UIAlertMessage item) : base(item)
        {
        }

        #region Overrides of ABaseState<UIAlertMessage,Idle>

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            StateOwner.TextField.gameObject.SetActive(false);
        }

        public override void Enabled(Pack data)
        {
        }

        public override void ShowMsg(Pack dataMsg)
        {
            GotoState<ShowMessage>(dataMsg);
        }

        #endregion
    }
}
