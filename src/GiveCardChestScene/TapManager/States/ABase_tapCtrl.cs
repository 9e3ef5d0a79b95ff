using eSavca.StateMachine;
#if UNITY_EDITOR
using UnityEngine;
#endif
namespace GiveCardChestScene.TapManager.States
{
    public abstract class ABase_tapCtrl : ABaseState<TapBtnController, ABase_tapCtrl, IBase_tapCtrl>, IBase_tapCtrl
    {
        public ABase_tapCtrl(TapBtnController item)
            : base(item)
        { }

        public virtual void BringItToStage(string title)
        { }

        public virtual void OnFrameUpdate()
        { }

    }

}
