/*
 * Base of the shop states: by default, closing the shop moves to the Closet state and opening does
 * nothing, and subclasses override either as needed.
 */
using UnityEngine;
using MainMenu.Submenu.Shop;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.EventSystem.Streams;
using eSavca.LogUtils;

namespace MainMenu.Submenu.Shop.States
{
    public abstract class ABase_ShopCtrl : ABaseState<ShopController, ABase_ShopCtrl, IBase_ShopCtrl>, IBase_ShopCtrl
    {
        public ABase_ShopCtrl(ShopController item) : base(item) { }

        public virtual void DoClose()
        {
            GotoState<Closet>();
        }

        public virtual void DoOpen()
        {
            
        }
    }
}
