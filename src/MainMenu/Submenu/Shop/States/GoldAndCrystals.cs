/*
 * Handles the gold and crystals page, where the shop starts. While enabled it listens to the shop
 * items and the chest tag and puts the collections and the tag at their resting positions.
 * Clicking a non-chest item either starts a store purchase or spends in-game currency after a
 * balance check. The chest tag starts the animated move to the chest page.
 */
using System;
using UnityEngine;
using MainMenu.Submenu.Shop;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using eSavca.Utils;
using MainMenu.Submenu.Shop.Components;
using Utils.SomeHeplers;
using eSavca.Observer.Unity;
using Database.PlayerData;
using eSavca.Utils.Singletons;
using InApp;
using Utils;

namespace MainMenu.Submenu.Shop.States
{
    internal class GoldAndCrystals : ABase_ShopCtrl
    {
        public GoldAndCrystals(ShopController item) : base(item) { }

        //Private
        private void OnEventHandler(object sender, ERespond e)
        {
            DispatchedType type = (DispatchedType)e.EBaseData.EnumType;

            switch (type)
            {
                case DispatchedType.UI_Btn_Click:
                    //In
                    if (sender is ShopItem)
                    {
                        ShopItem item = (sender as ShopItem);
                        // Only items without a chest type are sold in this state.
                        if (item.BuyProps.ChestType == ChestBoxesType.None) //PURCHESE
                        {
                            // Dollar-priced or in-app items go to the purchaser by InAppType, and
                            // no balance is checked or deducted here.
                            if (item.CostProps.Currency == CurrencyType.Dollars || item.IsInAppItem) //In crystal
                            {
                                //Need to shop in store
                                Purchaser.Instance.BuyCrystals(item.InAppType);
                            }
                            else //Not in, inside game currency
                            {
                                //Get current selected item cost
                                float cost = item.CostProps.Value;

                                float curAmount = FirebaseRDB.Instance.UserCurrency[item.CostProps.Currency];

                                // A cost equal to the balance is allowed, and only a larger cost
                                // shows the alert and stops.
                                if (cost > curAmount)
                                {
                                    int msgIndex = item.CostProps.Currency == CurrencyType.Crystals ? 19 : 20;
                                    GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg,
                                        new Pack()
                                        {
                                            Parameters = new object[] { Localizator.LocalizationDictionary[Settings.CurrentLanguage][msgIndex], 1f }
                                        });
                                    return;
                                }
                                else
                                {
                                    Action onSuccess = () =>
                                    {
                                        ProfManager.Instance.DataGameProgress.AddCurrency(item.BuyProps.Currency, Mathf.FloorToInt(item.BuyProps.Value), () =>
                                        {
                                            Debug.Log("Buy Success! ");
                                        });
                                    };

                                    // Two AddCurrency calls are chained: the floored cost is first
                                    // subtracted in the cost currency, then onSuccess adds the
                                    // floored BuyProps value in the bought currency. For example,
                                    // 100 gold for 10 crystals subtracts 100 gold and then adds 10
                                    // crystals.
                                    ProfManager.Instance.DataGameProgress.AddCurrency(item.CostProps.Currency, -1 * Mathf.FloorToInt(item.CostProps.Value), onSuccess);
                                }
                            }
                        }
                    }
                    else //Out
                    {
                        if (sender is SimpleButton && (sender as SimpleButton) == StateOwner.ChestTag) GotoState<TransToChest>();
                    }

                    break;
            }
        }

        //Virtual
        public override void Disabled()
        {
            StateOwner.ShopItems.Each((item, count) =>
            {
                item.RemoveEventListener(OnEventHandler);
            });

            StateOwner.ChestTag.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled()
        {
            StateOwner.ShopItems.Each((item, count) =>
            {
                item.AddEventListener(OnEventHandler);
            });

            StateOwner.ChestTag.AddEventListener(OnEventHandler);

            // The return animation leaves the chest collection at x -20, so it is put back at 20,
            // ready to slide in to 0 on the next move to chests. The gold collection at 0 and the
            // tag at -5.75 match where the transitions place them.
            StateOwner.ChestCollection.transform.localPosition = new Vector3(20, 0, -10);
            StateOwner.GoldCrystalsCollection.transform.localPosition = new Vector3(0, 0, -10);

            StateOwner.ChestTag.transform.localPosition = new Vector3(-5.75f, 0, -10);
        }

        public override void Enabled(Pack data)
        {
        }
    }
}
