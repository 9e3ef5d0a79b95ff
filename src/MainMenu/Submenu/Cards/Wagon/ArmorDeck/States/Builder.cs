/*
 * Rebuilds the armor deck for the Bull warrior each time this state is entered. It clears the
 * deck, then walks every Bull entry of the armor database. For each armor type it makes a card
 * from the UI/WeaponCard resource. An owned armor in a slot above zero gets a card bound to the
 * user's own data. An armor the user lacks gets a placeholder at its minimum level. Owned cards
 * are sorted by stamina buff and added first, unowned ones follow sorted by minimum level, and
 * then the deck moves to Idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Reference;
using Factory;
using Database;
using Database.PlayerData;
using Database.Utils;
using eSavca.Utils.Singletons;
using eSavca.Utils;
using Utils;
using MainMenu.Submenu.Cards.Wagon.ItemCard;
using MainMenu.Submenu.Cards.Wagon.CORE;

namespace MainMenu.Submenu.Cards.Wagon.ArmorDeck.States
{
    internal class Builder : ABase_ArmorDeck
    {
        public Builder(Wagon_ArmorDeck item) : base(item) { }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            // Drops the old cards (and their listeners) and empties the container, so a rebuild
            // does not stack a second copy of the cards.
            StateOwner.RemoveAll();

            List<UserCard_ARMORS> armorCards = FirebaseRDB.Instance.AllCardsArmors;
            List<Pack> myArmorListPack = new List<Pack>();
            UserData userData = ProfManager.Instance.DataGameProgress;
            CardArmorDatabase base_armorDB = (CardArmorDatabase)ObjectsFactory.Instance.GetDatabase(DatabaseType.CardArmor);

            List<Pack> otherArmorsListPack = new List<Pack>();
            foreach (CardArmorDatabase.CardArmorStruct item in base_armorDB.Data)
            {
                if (item.WarriorType == WarriorType.Bull)
                {
                    item.AllArmor.Each((card, count) =>
                    {
                        bool iOwn = false;
                        // Each user card whose Type matches the armor type marks it as owned, even
                        // when no card is then made for it, so such an armor gets no placeholder
                        // either.
                        armorCards.Each((cData, cCount) =>
                        {
                            if (cData.Type == card.ArmorType)
                            {
                                iOwn = true;
                                int cardIndex = userData.CardArmorSlot.IndexOf(cData.ID);
                                // A card is made only when the ID's position in CardArmorSlot is
                                // above zero; IndexOf returns -1 for an ID not in the list.
                                if (cardIndex > 0)
                                {
                                    Card crd = ObjectsFactory.Instance.GetGameObjectFromResources("UI/WeaponCard").GetComponent<Card>();
                                    // cCount is the card's index in AllCardsArmors and becomes the
                                    // card's IndexUserData.
                                    crd.InitArmorCard(new Ref<UserCard_ARMORS>(() => cData), cCount);

                                    CardArmorDatabase.CardArmorBuffStruct buff = DataUtils.GetArmorFinalBuffValue(WarriorType.Bull, cData.Type, cData.CurrentLevel);

                                    // Parameters holds [stamina, card]; the sort below casts slot
                                    // 0 to float, so Stamina must be a float.
                                    myArmorListPack.Add(new Pack()
                                    {
                                        Parameters = new object[] { buff.Stamina, crd }
                                    });
                                }
                            }
                        });

                        if (!iOwn)
                        {
                            Card crd = ObjectsFactory.Instance.GetGameObjectFromResources("UI/WeaponCard").GetComponent<Card>();
                            crd.InitArmorCard(new Ref<UserCard_ARMORS>(() =>
                            {
                                // The lambda builds a fresh placeholder each time it runs, at the
                                // armor's MinUserLevel with zero points; passing false marks the
                                // card as not owned, so Card.OnClick ignores presses on it.
                                return new UserCard_ARMORS() { CurrentLevel = card.MinUserLevel, CurrentPoints = 0, Type = card.ArmorType, WarriorBelong = WarriorType.Bull };
                            }), count, false);

                            // Slot 0 here is MinUserLevel, which the second sort casts back to
                            // int.
                            otherArmorsListPack.Add(new Pack()
                            {
                                Parameters = new object[] { card.MinUserLevel, crd }
                            });
                        }
                    });
                }
            }

            // Ascending by stamina, so a card with 3.0 comes before one with 5.5; List.Sort is not
            // stable, so equal values keep no set order.
            myArmorListPack.Sort((Pack t1, Pack t2) =>
            {
                return ((float)((object[])t1.Parameters)[0]).CompareTo(((float)((object[])t2.Parameters)[0]));
            });

            myArmorListPack.Each((item, count) =>
            {
                // A non-null Parameters array makes Wagon_ArmorDeck.Add parent the card under the
                // items container rather than the canvas.
                StateOwner.Add((Card)((object[])item.Parameters)[1], new Pack() { Parameters = new object[] { Vector3.zero } });
            });

            otherArmorsListPack.Sort((Pack t1, Pack t2) =>
            {
                return ((int)((object[])t1.Parameters)[0]).CompareTo(((int)((object[])t2.Parameters)[0]));
            });

            otherArmorsListPack.Each((item, count) =>
            {
                StateOwner.Add((Card)((object[])item.Parameters)[1], new Pack() { Parameters = new object[] { Vector3.zero } });
            });

            // Moves to Idle once all cards are added; a later ResetWagon sends Idle back here to
            // rebuild.
            base.GotoState<Idle>();
        }

        public override void Enabled(Pack data)
        {
            throw new NotImplementedException();
        }
    }
}
