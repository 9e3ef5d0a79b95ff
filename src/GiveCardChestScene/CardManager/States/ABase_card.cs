/*
 * Base for the card's states. It gives no-op versions of the three DoBuild overloads that
 * CardController forwards to, so a build request only has an effect in states that override the
 * matching overload.
 */
using eSavca.StateMachine;
using eSavca.Reference;

namespace GiveCardChestScene.CardManager.States
{
    public abstract class ABase_card : ABaseState<CardController, ABase_card, IBase_card>, IBase_card
    {
        public ABase_card(CardController item) : base(item)
        {
        }

        public virtual void DoBuild(DragonArmorType armorType, int quantity, bool isNewCard, Ref<int> commsLeftRef)
        {
        }

        public virtual void DoBuild(WeaponType weaponType, WeaponRariryType rarType, int quantity, bool isNewCard, Ref<int> commsLeftRef)
        {
        }

        public virtual void DoBuild(int quantity, Ref<int> commsLeftRef)
        {
        }
    }
}
