/*
 * Rebuilds the weapon deck list when entered, then moves to Idle. It walks every weapon type and
 * rarity in the card database and matches them against the player's weapon cards. It creates an
 * owned card for each match outside the first four deck slots, and a locked card for each
 * combination the player lacks. Owned cards are added first in rising power, then locked cards in
 * rising required level.
 */
using System.Collections.Generic;
using Database;
using Database.PlayerData;
using Database.Utils;
using eSavca.Observer;
using eSavca.Reference;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Factory;
using MainMenu.Submenu.Cards.Wagon.ItemCard;
using UnityEngine;
using Utils;

namespace MainMenu.Submenu.Cards.Wagon.WeaponDeck.States
{
    internal class Builder : ABase_WeaponDeck
    {
        public Builder(Wagon_WeaponDeck item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            // Drops the old cards (and their listeners) and empties the container, so a rebuild
            // does not stack a second copy of the cards.
            StateOwner.RemoveAll();

            var weaponCards = SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsWeapon;
            var userData = SingletonEObject<ProfManager>.Instance.DataGameProgress;
            var weaponDatabase = (CardWeaponDatabase)SingletonObject<ObjectsFactory>.Instance.GetDatabase(DatabaseType.CardWeapon);

            var ownedCards = new List<Pack>();
            var lockedCards = new List<Pack>();

            // Here count is the database index, which locked cards receive. Owned cards get their
            // index in the player's list instead.
            Utilities.Each<CardWeaponDatabase.CardWeaponStruct>(weaponDatabase.Data, (card, count) =>
            {
                foreach (var rarity in card.RarityProprietes)
                {
                    var isOwned = false;

                    // Every matching player card is handled, so two cards of the same type and
                    // rarity each produce an entry.
                    Utilities.Each<UserCard_WEAPONS>(weaponCards, (userCard, userCount) =>
                    {
                        if (userCard.Type == card.WeaponType && userCard.RarityType == rarity.WeaponRarity)
                        {
                            isOwned = true;

                            // cards placed in the first deck slots are not listed
                            var slotIndex = userData.CardWeaponSlot.IndexOf(userCard.ID);
                            // IndexOf gives -1 for a card in no slot, and only slot indices 0 to 3
                            // are skipped. For example, a card at index 5 is still listed. A
                            // skipped card still counts as owned, so it gets no locked entry.
                            if (slotIndex == -1 || slotIndex > 3)
                            {
                                var ownedCard = SingletonObject<ObjectsFactory>.Instance.GetGameObjectFromResources("UI/WeaponCard").GetComponent<Card>();
                                ownedCard.InitWeaponCard(new Ref<UserCard_WEAPONS>(() => userCard), userCount, true);

                                var buff = DataUtils.GetFinalBuffValue(userCard.Type, userCard.RarityType, userCard.CurrentLevel);
                                // Power is the product of the final buff values and is used only
                                // for sorting. For example, attack speed 1.5 and damage 20 give
                                // 30.
                                float power = buff.SpeedAttack * buff.Damage;
                                ownedCards.Add(new Pack { Parameters = new object[] { power, ownedCard } });
                            }
                        }
                    });

                    if (!isOwned)
                    {
                        var lockedCard = SingletonObject<ObjectsFactory>.Instance.GetGameObjectFromResources("UI/WeaponCard").GetComponent<Card>();
                        // The locked card's profile is built from this type and rarity, the
                        // rarity's minimum user level, and zero points.
                        lockedCard.InitWeaponCard(new Ref<UserCard_WEAPONS>(() => new UserCard_WEAPONS
                        {
                            CurrentLevel = rarity.MinUserLevel,
                            CurrentPoints = 0,
                            Type = card.WeaponType,
                            RarityType = rarity.WeaponRarity
                        }), count, false);

                        lockedCards.Add(new Pack { Parameters = new object[] { rarity.MinUserLevel, lockedCard } });
                    }
                }
            });

            // List.Sort is not stable, so cards with equal power may come out in either order.
            ownedCards.Sort((first, second) =>
                ((float)((object[])first.Parameters)[0]).CompareTo((float)((object[])second.Parameters)[0]));

            // The Pack carries a non-null Parameters array, which makes Wagon_WeaponDeck.Add place
            // the card in the items container.
            Utilities.Each<Pack>(ownedCards, (item, count) =>
                StateOwner.Add((Card)((object[])item.Parameters)[1], new Pack { Parameters = new object[] { Vector3.zero } }));

            lockedCards.Sort((first, second) =>
                ((int)((object[])first.Parameters)[0]).CompareTo((int)((object[])second.Parameters)[0]));

            Utilities.Each<Pack>(lockedCards, (item, count) =>
                StateOwner.Add((Card)((object[])item.Parameters)[1], new Pack { Parameters = new object[] { Vector3.zero } }));

            GotoState<Idle>();
        }

        public override void Enabled(Pack data)
        {
        }
    }
}
