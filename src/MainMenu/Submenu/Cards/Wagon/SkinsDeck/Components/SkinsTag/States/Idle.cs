/*
 * Resting state of the skin list. It turns a rebuild request or a card click into a move to
 * Builder or OnItemSelect, boxing the argument as the pack's first parameter.
 */
using static Database.WeaponSkinsDatabase;
using eSavca.StateMachine;
using eSavca.Observer;
using MainMenu.Submenu.Cards.Wagon.CORE;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.SkinsTag.States {
    class Idle : ABase_STag {
        #region Constructors ..............................................................
        public Idle(STag item) : base(item) { }
        #endregion

        #region Methods ..............................................................
        public override void Disabled() {
        }

        public override void Enabled() {
        }

        public override void Enabled(Pack data) {
        }

        /// <summary>
        /// Every rebuild request clears and recreates all cards, even for the weapon already shown.
        /// </summary>
        public override void ReBuild(WeaponType gunType) {
            GotoState<Builder>(new Pack {
                Parameters = new object[] { gunType }
            });
        }
        public override void OnSelectCard(SkinsStruct skinStruct) {
            GotoState<OnItemSelect>(new Pack {
                Parameters = new object[] { skinStruct }
            });
        }


        #endregion
    }
}
