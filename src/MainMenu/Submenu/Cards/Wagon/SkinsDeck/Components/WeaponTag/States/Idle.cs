/*
 * Resting state of the weapon list, holding the selected card index. It starts rebuilds, selector
 * moves and card refreshes. When entered with an index, it reports that card's weapon to the
 * parent.
 */
using eSavca.StateMachine;
using MainMenu.Submenu.Cards.Wagon.CORE;
using eSavca.Observer;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag.States {
    class Idle : ABase_WTag {
        #region MEMBERS ..............................................................
        /// <summary>
        /// WTag.Init creates one Idle and every state returns to that same instance, so this
        /// survives transitions; it is 0 until set.
        /// </summary>
        private int _currentSelectedCardIndex;
        #endregion
        #region Constructors ..............................................................
        public Idle(WTag item) : base(item) { }
        #endregion

        #region Methods ..............................................................

        public override void Disabled() {
        }

        public override void Enabled() {
        }


        public override void Enabled(Pack data) {
            _currentSelectedCardIndex = (int)data.Parameters[0];
            // The deck turns this OnSelect into a TellInfo call carrying the card's weapon type,
            // which STag.TellInfo reads to rebuild its skin list.
            StateOwner.DispatchEvent(new ERespond(DispatchedType.CompositeCall_OnChildAction,
                new Pack {
                    Parameters = new object[] { WagonItemEventTypes.OnSelect,
                    ((SkinCard) StateOwner.GetItemOnPos(_currentSelectedCardIndex)).WeaponTypeCard     }
                }));
        }

        public override void ReBuild() {
            GotoState<Builder>();
        }
        public override void OnSelectCard(int index) {
            // Clicking the already selected card does nothing. The bool tells OnItemSelect the
            // direction: moving from 1 to 3 sends {3, true}, and from 1 to 0 sends {0, false}.
            if (_currentSelectedCardIndex != index) {
                GotoState<OnItemSelect>(new Pack {
                    Parameters = new object[] { index, (index > _currentSelectedCardIndex) }
                });
            }
        }
        public override void OnSelectedChange() {
            GotoState<OnItemChange>(new Pack {
                Parameters = new object[] { _currentSelectedCardIndex }
            });
        }



        #endregion
    }
}
