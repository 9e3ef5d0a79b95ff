/*
 * Handles the chest page of the shop and, while enabled, listens to the chest items and the back
 * arrow. A click on a chest item checks the player's balance in the item's cost currency and shows
 * a localized alert when it is too low. Otherwise it deducts the cost, and the deduction's
 * callback loads the chest-opening scene and opens the chest. The back arrow starts the animated
 * return to gold and crystals.
 */
using UnityEngine;
using MainMenu.Submenu.Shop;
using eSavca.Observer;
using eSavca.Utils;
using eSavca.Utils.Except;
using eSavca.EventSystem.Streams;
using MainMenu.Submenu.Shop.Components;
using Utils.SomeHeplers;
using eSavca.Observer.Unity;
using eSavca.LogUtils;
using eSavca.Utils.Singletons;
using Database.PlayerData;
using System;

namespace MainMenu.Submenu.Shop.States
{
    internal class Chests : ABase_ShopCtrl
    {
        public Chests(ShopController item) : base(item) { }

        //Private
        private void OnEventHandler(object sender, ERespond e)
        {
            // The event's enum type decides the handling, and only button clicks are acted on.
            DispatchedType type = (DispatchedType)e.EBaseData.EnumType;

            switch (type)
            {
                case DispatchedType.UI_Btn_Click:
                    if (sender is ShopItem)
                    {
                        ShopItem item = (sender as ShopItem);
                        // Items without a chest type are ignored in this state.
                        if (item.BuyProps.ChestType != ChestBoxesType.None) //Need to buy chest
                        {
                            //Check: Does user have enough currency?
                            float cost = item.CostProps.Value;

                            // The balance comes from FirebaseRDB's UserCurrency, indexed by the
                            // item's cost currency.
                            float curAmount = FirebaseRDB.Instance.UserCurrency[item.CostProps.Currency];

                            if (cost > curAmount)
                            {
                                // Localized string 19 is used for Crystals and 20 for any other
                                // currency, taken from the current language's table.
                                int msgIndex = item.CostProps.Currency == CurrencyType.Crystals ? 19 : 20;
                                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg,
                                    new Pack()
                                    {
                                        Parameters = new object[] { Localizator.LocalizationDictionary[Settings.CurrentLanguage][msgIndex] , 1f}
                                    });
                                return;
                            } else
                            {
                                //Take away money
                                Action onAddSuccess = () => 
                                {
                                    SingletonMonoBehaviour<MySceneLoader>.Instance.LoadScene("ChestOpen", false);
                                    //Add chest here
                                    ProfManager.Instance.DataGameProgress.OpenChest(-1, item.BuyProps.ChestType);
                                };

                                // The cost is floored before negation, so a Value of 150.9 becomes
                                // -150. The scene load and the chest opening run only from the
                                // callback passed to AddCurrency.
                                ProfManager.Instance.DataGameProgress.AddCurrency(item.CostProps.Currency, -1 * Mathf.FloorToInt(item.CostProps.Value), onAddSuccess);
                            }
                        }
                    } else
                    {
                        if (sender is SimpleButton && (sender as SimpleButton) == StateOwner.BackArrow) GotoState<TransToGoldAndCrystals>();
                    }
                    
                break;
            }
        }

        //Virtual
        public override void Disabled()
        {
            // This removes the same listeners Enabled adds, so after leaving this state, clicks on
            // chest items and the back arrow no longer reach it.
            StateOwner.ChestItems.Each((item, count) => 
            {
                item.RemoveEventListener(OnEventHandler);
            });

            StateOwner.BackArrow.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled()
        {
            StateOwner.ChestItems.Each((item, count) =>
            {
                item.AddEventListener(OnEventHandler);
            });

            StateOwner.BackArrow.AddEventListener(OnEventHandler);
        }

        public override void Enabled(Pack data)
        {
        }
    }
}
