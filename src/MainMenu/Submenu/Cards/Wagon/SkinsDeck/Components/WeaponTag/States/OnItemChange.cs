/*
 * Refreshes the card at the index in the pack, which Idle fills with its selected index, then
 * returns to Idle.
 */
using eSavca.StateMachine;
using eSavca.Observer;
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin;
using UnityEngine;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag.States {
    class OnItemChange : ABase_WTag {
        #region Constructors ..............................................................
        public OnItemChange(WTag item) : base(item) { }
        #endregion

        #region Methods ..............................................................
        public override void Disabled() {
        }

        public override void Enabled() {
        }

        public override void Enabled(Pack data) {
            int index = (int)data.Parameters[0];
            SkinCard selectedCard = (SkinCard)StateOwner.GetItemOnPos(index);
            // Idle's stored index changes only in its Enabled(Pack), so the selection stays on
            // this card.
            selectedCard.UpdateCard();
            GotoState<Idle>();
        }

        #endregion
    }
}
