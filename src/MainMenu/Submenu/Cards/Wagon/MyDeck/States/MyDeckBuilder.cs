/*
 * States for the deck wagon: Builder fills it with cards, Idle waits, and SwitchCards swaps two
 * weapon cards. Builder clears the wagon, adds the armor card and one card for each weapon placed
 * in the player's first four slots, then moves to Idle. From Idle a rebuild or a swap request can
 * start. A swap updates the player data, animates the two cards toward each other's positions and
 * rebuilds the deck when the slower animation ends.
 */
using MainMenu.Submenu.Cards.Wagon.ItemCard;
using Database.PlayerData;
using Factory;
using eSavca.Utils.Singletons;

using eSavca.Utils;

using eSavca.Observer;

namespace MainMenu.Submenu.Cards.Wagon.MyDeck.States
{
    public abstract class ABase_MyDeck : eSavca.StateMachine.ABaseState<Wagon_MyDeck, ABase_MyDeck, IBase_MyDeck>, IBase_MyDeck
    {
        public ABase_MyDeck(Wagon_MyDeck item) : base(item) { }
        /// <summary>
        /// Both hooks are no-ops in the base, so requests are acted on only in states that override
        /// them (Idle).
        /// </summary>
        public virtual void DoSwitch(Card card1, Card card2) { }
        public virtual void Rebuild() { }
    }

    internal class Builder : ABase_MyDeck
    {
        public Builder(Wagon_MyDeck item) : base(item) { }

        public override void Disabled() { }

        public override void Enabled()
        {
            // Everything is removed first, so each rebuild recreates every card from current data
            // rather than moving existing ones.
            StateOwner.RemoveAll();
            UserCard_ARMORS armorCardData = FirebaseRDB.Instance.CardArmor_MainWagon;
            Card armorCard = ObjectsFactory.Instance.GetGameObjectFromResources("UI/WeaponCard").GetComponent<Card>();
            armorCard.InitArmorCard(new eSavca.Reference.Ref<UserCard_ARMORS>(() => { return armorCardData; }), 0, true);
            // The armor card always goes to predefined position 4, on the lower row.
            StateOwner.Add(armorCard, new Pack() { Parameters = new object[] { StateOwner.PredefinedPosCards[4] } });

            UserData USER_DATA = ProfManager.Instance.DataGameProgress;
            FirebaseRDB.Instance.AllCardsWeapon.Each((cardData, count) =>
            {
                // Example: a card whose ID sits at index 2 of the slot list goes to position 2;
                // IDs not in the list (-1) or at index 4 and above get no card.
                int indexCardInSlot = USER_DATA.CardWeaponSlot.IndexOf(cardData.ID);
                if (indexCardInSlot != -1 && indexCardInSlot < 4)
                {
                    Card weaponCard = ObjectsFactory.Instance.GetGameObjectFromResources("UI/WeaponCard").GetComponent<Card>();
                    weaponCard.InitWeaponCard(new eSavca.Reference.Ref<UserCard_WEAPONS>(() => { return cardData; }), indexCardInSlot, true);
                    StateOwner.Add(weaponCard, new Pack() { Parameters = new object[] { StateOwner.PredefinedPosCards[indexCardInSlot] } });
                }
            });

            GotoState<Idle>();
        }
        public override void Enabled(Pack data) { }     // Не используется
    }

    internal class Idle : ABase_MyDeck
    {
        public Idle(Wagon_MyDeck item) : base(item) { }

        public override void Disabled() { }
        public override void Enabled() { }
        public override void Enabled(Pack data) { }   // Не используется

        public override void DoSwitch(Card card1, Card card2) { GotoState<SwitchCards>(new Pack() { Parameters = new object[] { card1, card2 } }); }
        public override void Rebuild() { GotoState<Builder>(); }
    }

    internal class SwitchCards : ABase_MyDeck
    {
        public SwitchCards(Wagon_MyDeck item) : base(item) { }

        public override void Disabled() { }
        public override void Enabled() { }
        public override void Enabled(Pack data)
        {
            // Parameters must hold the two cards in the order DoSwitch packed them.
            Card card1 = (Card)((object[])data.Parameters)[0];
            Card card2 = (Card)((object[])data.Parameters)[1];

            // Player data is swapped before the animation, so the rebuild at the end lays out the
            // cards from the already swapped slots.
            ProfManager.Instance.DataGameProgress.SwitchWeaponCards(card1.IndexUserData, card2.IndexUserData);

            StateOwner.TellInfo(WagonItemEventTypes.UnSelect, default(Pack), null);
            iTween.MoveTo(card1.gameObject, iTween.Hash("x", card2.transform.localPosition.x, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBack));
            // The completion callback is attached to the longer, 0.65 second tween, so both moves
            // have finished before Builder destroys and recreates the cards.
            iTween.MoveTo(card2.gameObject, iTween.Hash("x", card1.transform.localPosition.x, "time", 0.65f, "islocal", true, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", (System.Action<object>)((val) =>
            {
                GotoState<Builder>();
            })));
        }
    }
}
