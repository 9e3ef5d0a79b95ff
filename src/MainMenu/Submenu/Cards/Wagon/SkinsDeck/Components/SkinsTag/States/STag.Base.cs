/*
 * Contract for skins tag states: rebuild for a given weapon type, and react when a skin entry is
 * selected.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.SkinsTag.States
{
    public interface IBase_STag : IBaseState
    {
        void ReBuild(WeaponType gunType);
        void OnSelectCard(Database.WeaponSkinsDatabase.SkinsStruct skinStruct);
    }
}
