/*
 * Fills the weapon list with one SkinCard per entry in the player's set-skin dictionary, then
 * moves to OnItemSelect, which puts the selector on the first card.
 */
using Database.PlayerData;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Factory;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin;
using System.Collections.Generic;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag.States {
    class Builder : ABase_WTag {
        #region Constructors ..............................................................
        public Builder(WTag item) : base(item) { }
        #endregion

        #region Methods ..............................................................

        public override void Disabled() {
        }

        public override void Enabled() {
            StateOwner.RemoveAll();

            Dictionary<WeaponType, WeaponSkinsType>
                playerSkins = ProfManager.Instance.DataGameProgress.CurrentSettedSkins;
            Utilities.Each(playerSkins, delegate (KeyValuePair<WeaponType, WeaponSkinsType> dicItem, int count) {
                SkinCard cardItem = ObjectsFactory.Instance.GetGameObjectFromResources
                    ("UI/SkinCard").GetComponent<SkinCard>();
                // The key is the weapon and the skin argument is null; the second delegate
                // argument is passed on as count.
                cardItem.Init(dicItem.Key, null, count);
                StateOwner.Add(cardItem, new Pack());

            });

            // This is the only transition allowed from Builder; the parameterless
            // OnItemSelect.Enabled reads card 0.
            GotoState<OnItemSelect>();
        }

        public override void Enabled(Pack data) {
        }
        #endregion
    }
}
