/*
 * Moves the shared selector object onto a weapon card, then hands the new index to Idle. On first
 * entry it snaps the selector to card 0. On a click it tweens the selector over half a second, and
 * how it reparents depends on the direction.
 */
using eSavca.StateMachine;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin;
using System;
using eSavca.Observer;
using UnityEngine;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag.States {
    class OnItemSelect : ABase_WTag {
        #region Constructors ..............................................................
        public OnItemSelect(WTag item) : base(item) { }
        #endregion

        #region Methods ..............................................................
        public override void Disabled() {
        }

        public override void Enabled() {
            // Entered from Builder with no pack; sending index 0 to Idle also reports the first
            // weapon to the parent.
            SkinCard selectedCard = StateOwner.GetItemOnPos(0) as SkinCard;
            StateOwner.SelectorObj.transform.SetParent(selectedCard.SelectorContainer);
            StateOwner.SelectorObj.transform.localPosition = Vector3.zero;
            GotoState<Idle>(new Pack {
                Parameters = new object[] { 0 }
            });
        }

        public override void Enabled(Pack data) {
            int nextSelectedIndex = (int)data.Parameters[0];
            bool goDistance = (bool)data.Parameters[1];
            SkinCard selectedCard = StateOwner.GetItemOnPos(nextSelectedIndex) as SkinCard;
            // Moving to a higher index: SetParent keeps the world position, then the local x is
            // tweened to 0, so the selector slides into the new container.
            if (goDistance) {
                StateOwner.SelectorObj.transform.SetParent(selectedCard.SelectorContainer);
                iTween.MoveTo(StateOwner.SelectorObj, iTween.Hash(
                "x", 0.0F,
                "time", 0.5F,
                 "islocal", true
                ));
            }
            else {
                // Otherwise the selector tweens to the container's world x while still under its
                // old parent; it is reparented and its local position zeroed only when the tween
                // completes.
                iTween.MoveTo(StateOwner.SelectorObj, iTween.Hash(
                    "x", selectedCard.SelectorContainer.transform.position.x,
                    "time", 0.5F,
                     "islocal", false,
                     "oncomplete", new Action<object>(delegate (object val) {
                         StateOwner.SelectorObj.transform.SetParent(selectedCard.SelectorContainer);
                         StateOwner.SelectorObj.transform.localPosition = Vector3.zero;
                     })
                    ));
            }
            // The state changes immediately; Idle does not wait for the tween to finish.
            GotoState<Idle>(new Pack {
                Parameters = new object[] { nextSelectedIndex }
            });
        }

        #endregion
    }
}
