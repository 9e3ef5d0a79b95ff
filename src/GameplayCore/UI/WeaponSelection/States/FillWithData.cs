/*
 * Creates one UIWeaponItem under PanelGroup for each weapon card placed in the first four weapon
 * slots. Each item shows the skin currently set for that weapon type. The state then moves
 * straight on to BringStage.
 */
using System;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Singletons;

using Database.PlayerData;
using Factory;
using UnityEngine;

namespace GameplayCore.UI.WeaponSelection.States
{
    class FillWithData : ABase_UIWeaponSelector
    {
        public FillWithData(UIWeaponSelector item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            var weaponDB = (Database.WeaponSkinsDatabase)SingletonObject<ObjectsFactory>.Instance.GetDatabase(DatabaseType.GunSkins);
            var userData = SingletonEObject<ProfManager>.Instance.DataGameProgress;
            
            // The item gets the card's slot index, which CurrentUsedCardIndex holds.
            SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsWeapon.Each((card, count) =>
            {
                var index = userData.CardWeaponSlot.IndexOf(card.ID);
                // An index of -1 means the card is in no slot, and slots 4 and up are skipped.
                // With CardWeaponSlot [12, 5, 9, 30, 41], card ID 9 gives index 2 and an item,
                // while card ID 41 gives index 4 and no item.
                if (index < 4 && index != -1)
                {
                    weaponDB.Data.Each((dataItem, countItem) =>
                    {
                        if (dataItem.WeaponType == card.Type)
                        {
                            foreach (var item in dataItem.SkinsCollection)
                            {
                                    if (item.SkinType == userData.CurrentSettedSkins[card.Type])
                                    {
                                        var pref = GameObject.Instantiate(StateOwner.WeaponItemPref);
                                        pref.transform.SetParent(StateOwner.PanelGroup);
                                        pref.Init(item.Sprite, index);
                                        // The break only leaves the skins loop, so every database
                                        // entry of the card's type can add its own item.
                                        break;
                                    }
                            }
                        }
                    });
                }

            });

            // The items are built synchronously, so the slide-in starts with the panel already
            // filled.
            GotoState<BringStage>();
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }
    }
}
