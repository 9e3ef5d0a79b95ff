/*
 * Handles a clicked skin. A CompositeCall_GetParent event asks the parent composite to add a
 * detailed card for that skin and the current weapon, then the state returns to Idle.
 */
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkinDetailed;
using eSavca.StateMachine;
using Factory;
using static Database.WeaponSkinsDatabase;
using eSavca.Observer;
using eSavca.Utils.Singletons;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.SkinsTag.States {
    class OnItemSelect : ABase_STag {
        #region Constructors ..............................................................
        public OnItemSelect(STag item) : base(item) { }
        #endregion

        #region Methods ..............................................................
        public override void Disabled() {
        }

        public override void Enabled() {
        }

        public override void Enabled(Pack data) {
            SkinsStruct skinStruct = (SkinsStruct)data.Parameters[0];
            // The callback receives the parent as father; the weapon type is read from StateOwner
            // when the callback runs.
            StateOwner.DispatchEvent(new ERespond(delegate (object father) {
                CardSkinDetailed cardItem = ObjectsFactory.Instance.GetGameObjectFromResources
                    ("UI/SkinCardDetailed").GetComponent<CardSkinDetailed>();
                cardItem.InitSkinCard(StateOwner.CurrentWeaponType, skinStruct);
                ((ACompositeObj)father).Add(cardItem, new Pack {
                    Parameters = new object[] { 
                       0
                    }
                });
            }, DispatchedType.CompositeCall_GetParent));
            // Returning at once lets Idle handle the next click.
            GotoState<Idle>();
        }

        #endregion
    }
}
