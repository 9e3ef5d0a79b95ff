/*
 * Rebuilds the skin list for the weapon type passed as the first pack parameter. It clears the
 * owner, keeps the weapon's skins that appear in the player's collection, creates a SkinCard for
 * each and returns to Idle.
 */
using Database.PlayerData;
using static Database.WeaponSkinsDatabase;
using Database.Utils;
using eSavca.StateMachine;
using eSavca.Observer;
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin;
using System.Collections.Generic;
using Factory;
using eSavca.Utils;
using eSavca.Utils.Singletons;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.SkinsTag.States {
    class Builder : ABase_STag {
        #region Constructors ..............................................................
        public Builder(STag item) : base(item) { }
        #endregion

        #region Methods ..............................................................
        public override void Disabled() {
        }

        public override void Enabled() {
        }

        public override void Enabled(Pack data) {
            StateOwner.RemoveAll();

            WeaponType gunType = (WeaponType)data.Parameters[0];
            SkinsStruct[] gunSkins = DataUtils.GetAllAssociatedSkinsOfWeapon(gunType);
            List<WeaponSkinsType> playerCollection =
                ProfManager.Instance.DataGameProgress.UserCollection_WeaponsSkins;
            List<SkinsStruct> gunListcollection = new List<SkinsStruct>();
            // Stored before the cards are made, so OnItemSelect can build a detailed card for this
            // weapon.
            StateOwner.CurrentWeaponType = gunType;

            // Each weapon skin found in the collection is kept once. With weapon skins A, B, C and
            // an owned collection C, A, the list holds A and C. The break stops a skin listed
            // twice in the collection from adding a second card.
            Utilities.Each(gunSkins, delegate (SkinsStruct gunSkin, int count) {
                foreach (WeaponSkinsType itemID in playerCollection) {
                    if (itemID == gunSkin.SkinType) {
                        gunListcollection.Add(gunSkin);
                        break;
                    }
                }
            });
            
            Utilities.Each(gunListcollection, delegate (SkinsStruct gunItem, int count) {
                SkinCard cardItem = ObjectsFactory.Instance.GetGameObjectFromResources
                    ("UI/SkinCard").GetComponent<SkinCard>();
                cardItem.Init(gunType, gunItem, count);
                // STag.Add only parents and wires cards whose pack has no Parameters.
                StateOwner.Add(cardItem, new Pack());
            });

            GotoState<Idle>();
        }

        #endregion
    }
}
