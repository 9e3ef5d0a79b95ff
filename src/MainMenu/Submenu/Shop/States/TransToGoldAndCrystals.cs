/*
 * Animates the return from the chest page to the gold and crystals page with three named iTween
 * moves on local x. The chest collection leaves to -20 over 0.25 s and the tag slides back to
 * -5.75 after 0.1 s. The gold collection then moves to 0 after a 0.5 s delay, reaching it at 0.75
 * s, and its completion switches to GoldAndCrystals.
 */
using UnityEngine;
using MainMenu.Submenu.Shop;
using eSavca.LogUtils;
using eSavca.Observer;

namespace MainMenu.Submenu.Shop.States
{
    internal class TransToGoldAndCrystals : ABase_ShopCtrl
    {
        public TransToGoldAndCrystals(ShopController item) : base(item) { }

        //Virtual
        public override void Disabled()
        {
            // Stopping the named tweens, each in its own try, keeps a state that is left early,
            // for example by closing, from later switching to GoldAndCrystals through the
            // completion callback.
            try
            {
                iTween.StopByName("transtogold_1");
            }
            catch (System.Exception) { }

            try
            {
                iTween.StopByName("transtogold_2");
            }
            catch (System.Exception) { }

            try
            {
                iTween.StopByName("transtogold_3");
            }
            catch (System.Exception) { }
        }

        public override void Enabled()
        {
            // The chest collection ends at -20 here, and GoldAndCrystals.Enabled puts it back at
            // 20.
            iTween.MoveTo(StateOwner.ChestCollection.gameObject, iTween.Hash("name", "transtogold_1",
                                                          "x", -20f,
                                                          "time", 0.25f,
                                                          "easetype", iTween.EaseType.easeInSine,
                                                          "islocal", true));

            iTween.MoveTo(StateOwner.ChestTag.gameObject, iTween.Hash("name", "transtogold_2",
                                                          "x", -5.75f,
                                                          "time", 0.25f,
                                                          "delay", 0.1f,
                                                          "easetype", iTween.EaseType.easeOutBack,
                                                          "islocal", true));


            iTween.MoveTo(StateOwner.GoldCrystalsCollection.gameObject, iTween.Hash("name", "transtogold_3",
                                              "x", 0f,
                                              "time", 0.25f,
                                              "delay", 0.5f,
                                              "easetype", iTween.EaseType.easeInSine,
                                              "islocal", true,
                                              "oncomplete", new System.Action<object>((val) =>
                                              {
                                                  GotoState<GoldAndCrystals>();
                                              })));
        }

        public override void Enabled(Pack data)
        {
        }
    }
}
