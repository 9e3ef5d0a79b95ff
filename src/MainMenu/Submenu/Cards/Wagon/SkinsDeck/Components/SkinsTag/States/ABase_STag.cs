/*
 * Base for the skin-list states, binding them to STag and giving ReBuild and OnSelectCard empty
 * defaults; Builder and OnItemSelect keep these, so such calls are ignored while either is
 * current.
 */
using static Database.WeaponSkinsDatabase;
using eSavca.StateMachine;
using eSavca.Observer;
using Database;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.SkinsTag.States {
    public abstract class ABase_STag : ABaseState<STag, ABase_STag, IBase_STag>, IBase_STag {
        #region Constructors ..............................................................
        public ABase_STag(STag item) : base(item) { }
        #endregion

        #region Methods ..............................................................
        public virtual void ReBuild(WeaponType gunType) {
        }
        public virtual void OnSelectCard(SkinsStruct skinStruct) {
        }



        #endregion
    }
}
