/*
 * Represents the closed shop: entering and leaving do nothing, opening returns to the gold and
 * crystals page, and closing again stays in this state.
 */
using UnityEngine;
using MainMenu.Submenu.Shop;
using eSavca.LogUtils;
using eSavca.Observer;

namespace MainMenu.Submenu.Shop.States
{
	internal class Closet : ABase_ShopCtrl
    {
        public Closet(ShopController item) : base(item) { }

        //Virtual
        public override void Disabled()
        {
        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
        }

        //Override
        public override void DoOpen()
        {
            GotoState<GoldAndCrystals>();
        }

        public override void DoClose()
        {
            //Auto-closed
        }
    }
}
