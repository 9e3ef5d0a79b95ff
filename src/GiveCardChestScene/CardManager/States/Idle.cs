using eSavca.Observer;
using eSavca.Reference;
using CardService = GiveCardChestScene.CardManager.CardController;
using Database;
using UnityEngine;
#if UNITY_EDITOR
using Application = UnityEngine.Debug;
#endif
namespace GiveCardChestScene.CardManager.States
{
    internal class Idle : ABase_card
    {
        public Idle(CardService item)
            : base(item)
        { }

        public override void Disabled() { }

        public override void Enabled()
        {
            StateOwner.transform.localScale = Vector3.zero;
            StateOwner.transform.position = new Vector3(4f, -4f, -0.05f);
            StateOwner.transform.eulerAngles = Vector3.zero;
            StateOwner.TField_quantity.gameObject.SetActive(false);
            StateOwner.TField_title.gameObject.SetActive(false);
            StateOwner.TField_gold_quantity.gameObject.SetActive(false);
        }

        public override void Enabled(Pack data) { }

        public override void DoBuild(DragonArmorType armorType, int quantity, bool isNewCard, Ref<int> commsLeft)
        {
            GotoState<Builder>(new Pack
            {
                Parameters = new object[] { CardChestType.Armor, quantity, isNewCard, commsLeft, armorType }
            });
        }

        public override void DoBuild(WeaponType weaponType, WeaponRariryType rarType, int quantity, bool isNewCard, Ref<int> commsLeft)
        {
            GotoState<Builder>(new Pack
            {
                Parameters = new object[] { CardChestType.Weapon, quantity, isNewCard, commsLeft, weaponType, rarType }
            });
        }

        public override void DoBuild(int quantity, Ref<int> commsLeftRef)
        {
            GotoState<Builder>(new Pack
            {
                Parameters = new object[] { CardChestType.Gold, quantity, commsLeftRef }
            });
        }

    }
}
