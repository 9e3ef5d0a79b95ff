/*
 * Checks the skins wagon of the cards submenu after the profile gains a second AK47 skin. The
 * wagon lists weapon cards and shows the chosen weapon's owned skins with a selection marker.
 * Picking a skin through the detailed card's Selector stores it as that weapon's current skin. It
 * also updates the weapon card's text and the deck card's sprite.
 */
using System.Linq;
using Database.PlayerData;
using eSavca.Utils.Singletons;
using MainMenu.Submenu.Cards;
using MainMenu.Submenu.Cards.SwipeSystem;
using MainMenu.Submenu.Cards.Wagon.ItemCard;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkinDetailed;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Menu
{
    public class SkinsTests : GameTest
    {
        [Fact]
        public void SkinsWagonListsOwnedSkinsAndChoosingOneChangesTheWeaponSkin()
        {
            StartGame();
            UserData user = SingletonEObject<ProfManager>.Instance.DataGameProgress;
            user.AddSkinToCollection(WeaponSkinsType.AK47_01);
            CardsSelectorSubMenu cards = MenuScene.OpenAlone(MenuScene.Cards, 60);
            cards.transform.Find("Swipe").GetComponent<UISwipeSystem>().ShowWagon(3);
            Frames(30);
            Transform wagon = cards.transform.Find("_trainPanels/SkinsDeck");
            SkinCard[] weapons = wagon.Find("WTag/_itemsContainer").GetComponentsInChildren<SkinCard>();
            // A local function, so each call searches again: the skin cards are replaced when
            // another weapon is chosen.
            SkinCard[] Skins() => wagon.Find("STag/_itemsContainer").GetComponentsInChildren<SkinCard>();

            Assert.Equal(4, weapons.Length);
            Assert.Equal(WeaponType.AK47, weapons[0].WeaponTypeCard);
            Assert.Equal(new[] { WeaponSkinsType.AK47_default, WeaponSkinsType.AK47_01 }, Skins().Select(s => s.SkinData.Value.SkinType));
            // The default skin is the selected one before any choice is made.
            Assert.True(Skins()[0].SelectorChecker.activeSelf);

            // Another weapon lists its own skins; back to the AK47 and choose its second skin.
            weapons[1].GetComponent<Button>().onClick.Invoke();
            // One frame lets the list rebuild; the second weapon lists a single skin.
            Frames(1);
            Assert.Single(Skins());
            weapons[0].GetComponent<Button>().onClick.Invoke();
            Frames(1);
            Skins()[1].GetComponent<Button>().onClick.Invoke();
            CardSkinDetailed detail = wagon.GetComponentInChildren<CardSkinDetailed>();
            // Tapping a skin card opens the detailed card, and its Selector button is what sets
            // the skin.
            detail.transform.Find("Selector").GetComponent<Button>().onClick.Invoke();
            Frames(2);

            Assert.Equal(WeaponSkinsType.AK47_01, user.CurrentSettedSkins[WeaponType.AK47]);
            Assert.True(Skins()[1].SelectorChecker.activeSelf);
            Assert.False(Skins()[0].SelectorChecker.activeSelf);
            // After the choice, the weapon card shows localization entry 102 in the current
            // language.
            Assert.Equal(Localizator.LocalizationDictionary[Settings.CurrentLanguage][102], weapons[0].SkinTypeTxt.text);
            // The deck card for the AK47 must now use the sprite of the chosen skin.
            Card ak = cards.transform.Find("_trainPanels/MyDeck/_cardsContainer").GetComponentsInChildren<Card>()
                .First(c => c.FLAG_IsWeaponCard && c.WeaponCardData.Value.Type == WeaponType.AK47);
            Assert.Equal("Gun_AK47_01", ak.WeaponImgContainer.sprite.name);
        }
    }
}
