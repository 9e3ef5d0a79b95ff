/*
 * Builds the shop submenu's slide-in and slide-out animations and passes them to the base submenu
 * through CommandsInit. Init first picks the on-screen position for the current aspect ratio. It
 * then builds one tween command for each direction, which moves the shop body between its
 * off-screen and on-screen positions and tells the shop controller that the shop is opening or
 * closing.
 */
using System.Collections.Generic;

using UnityEngine;

using eSavca.Command;
using Utils.Command;
using TweenFuncComm;
using MainMenu.Submenu.CORE;


namespace MainMenu.Submenu.Shop
{
    public class ShopSubmenu : ASubmenu
    {
        [SerializeField]
        private AnimStruct _bodyShop;

        [SerializeField]
        private ShopController _shopCtrl;


        public override void Init(eSavca.Command.Liniar.LiniarCommandManager<CommandHelper> linManager)
        {
            base.Init(linManager);

            // inPos is computed once and captured by both tween lambdas, so opening and closing
            // use the same on-screen point.
            Vector3 inPos = GetPosByAspect(_bodyShop.InPos4x3, _bodyShop.InPos16x9);

            // The opening tween runs its value from 0 to 1 over .25 with ease-out-sine. At a value
            // of 0.5, the body sits halfway between OutPos and inPos.
            List<ABaseCommand> inBodyShopComms = new List<ABaseCommand>
            {
                new TweenFuncCommand(_bodyShop.MovingObect,
                                     delegate
                                     {
                                         _shopCtrl.OnOpen();
                                     },
                                     delegate (float val)
                                     {
                                         _bodyShop.MovingObect.transform.localPosition = Vector3.Lerp(_bodyShop.OutPos, inPos, val);
                                     },
                                     delegate
                                     {

                                     },
                                     0,
                                     1,
                                     .25f,
                                     iTween.EaseType.easeOutSine
                                     )
            };

            // Closing reverses the Lerp endpoints and runs faster, over .15 with ease-out-back,
            // which can briefly overshoot OutPos before settling.
            List<ABaseCommand> outBodyShopComms = new List<ABaseCommand>
            {
                new TweenFuncCommand(_bodyShop.MovingObect,
                                    delegate
                                    {
                                        _shopCtrl.OnClose();
                                    },
                                    delegate (float val)
                                    {
                                        _bodyShop.MovingObect.transform.localPosition = Vector3.Lerp(inPos, _bodyShop.OutPos, val);
                                    },
                                    delegate
                                    {

                                    },
                                    0,
                                    1,
                                    .15f,
                                    iTween.EaseType.easeOutBack
                                    )
            };

            // Registers the opening list first and the closing list second with the base submenu.
            CommandsInit(inBodyShopComms, outBodyShopComms);
        }
    }
}
