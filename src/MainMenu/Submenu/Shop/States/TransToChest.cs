/*
 * Animates the switch from the gold and crystals page to the chest page with three named iTween
 * moves on local x. The tag leaves to -20 and the gold collection to 20 over 0.25 s, then the
 * chest collection moves to 0 over 0.2 s after a 0.35 s delay. When that last move completes, the
 * state switches to Chests.
 */
using UnityEngine;
using MainMenu.Submenu.Shop;
using eSavca.LogUtils;
using eSavca.Observer;

namespace MainMenu.Submenu.Shop.States
{
    internal class TransToChest : ABase_ShopCtrl
    {
        public TransToChest(ShopController item) : base(item) { }

        //Virtual
        public override void Disabled()
        {
            // Stopping the named tweens means a state left early, such as by closing the shop
            // mid-move, does not later switch to Chests through the completion callback. Each stop
            // has its own try, so one failure does not skip the others.
            try
            {
                iTween.StopByName("transtochest_1");
            }
            catch (System.Exception) { }

            try
            {
                iTween.StopByName("transtochest_2");
            }
            catch (System.Exception) { }

            try
            {
                iTween.StopByName("transtochest_3");
            }
            catch (System.Exception) { }
        }

        public override void Enabled()
        {
            // The tween names here must match the ones stopped in Disabled.
            iTween.MoveTo(StateOwner.ChestTag.gameObject, iTween.Hash("name", "transtochest_1",
                                                          "x", -20f,
                                                          "time", 0.25f,
                                                          "easetype", iTween.EaseType.easeInBack,
                                                          "islocal", true));

            iTween.MoveTo(StateOwner.GoldCrystalsCollection.gameObject, iTween.Hash("name", "transtochest_2",
                                                          "x", 20f,
                                                          "time", 0.25f,
                                                          "easetype", iTween.EaseType.easeOutSine,
                                                          "islocal", true));


            // The 0.35 s delay starts the chest move 0.1 s after the 0.25 s exits end, so the
            // chests arrive at 0.55 s.
            iTween.MoveTo(StateOwner.ChestCollection.gameObject, iTween.Hash("name", "transtochest_3",
                                              "x", 0f, 
                                              "time", 0.2f, 
                                              "delay", 0.35f,
                                              "easetype", iTween.EaseType.easeInSine,
                                              "islocal", true,
                                              "oncomplete", new System.Action<object>((val) =>
                                              {
                                                  GotoState<Chests>();
                                              })));
        }

        public override void Enabled(Pack data)
        {
        }
    }
}
