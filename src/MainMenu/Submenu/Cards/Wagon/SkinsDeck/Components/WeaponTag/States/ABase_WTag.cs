/*
 * Base for the weapon-list states, binding them to WTag; ReBuild, OnSelectCard and
 * OnSelectedChange do nothing by default, and among these states only Idle overrides them.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag.States {
    public abstract class ABase_WTag : ABaseState<WTag, ABase_WTag, IBase_WTag>, IBase_WTag {
        #region Constructors ..............................................................
        public ABase_WTag(WTag item) : base(item) { }
        #endregion

        #region Methods ..............................................................
        public virtual void ReBuild() {
        }
        public virtual void OnSelectCard(int index) {
        }
        public virtual void OnSelectedChange() {
        }


        #endregion
    }
}
