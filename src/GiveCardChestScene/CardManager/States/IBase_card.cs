/*
 * Card states build in three forms (armour, weapon with rarity, or quantity only), each also
 * taking a Ref<int> commsLeftRef.
 */
using eSavca.StateMachine;
using eSavca.Reference;

namespace GiveCardChestScene.CardManager.States
{
    public interface IBase_card : IBaseState
    {
        void DoBuild(DragonArmorType armorType, int quantity, bool isNewCard, Ref<int> commsLeftRef);
        void DoBuild(WeaponType weaponType, WeaponRariryType rarType, int quantity, bool isNewCard, Ref<int> commsLeftRef);
        void DoBuild(int quantity, Ref<int> commsLeftRef);
    }
}
