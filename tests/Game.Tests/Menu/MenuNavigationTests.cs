/*
 * Checks that pressing a menu button swaps submenus. With Arsenal selected at start, its banner
 * sits at its in position and its texts are filled, while Rating has no items yet. After the
 * Rating button is pressed, the selection moves, the Arsenal banner slides out and the Rating body
 * slides in.
 */
using MainMenu.MenuBtn;
using MainMenu.Submenu.Arsenal;
using MainMenu.Submenu.Rating;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Menu
{
    public class MenuNavigationTests : GameTest
    {
        [Fact]
        public void AButtonPressClosesTheOpenSubmenuAndOpensItsOwn()
        {
            StartGame();
            GameObject root = new GameObject("Menu");
            root.SetActive(false);
            ArsenalSubmenu arsenal = MenuScene.Arsenal(root.transform);
            RatingSubmenu rating = MenuScene.Rating(root.transform);
            MenuBtn arsenalBtn = MenuScene.Button(root.transform, (MenuBtnType)0, true);
            MenuBtn ratingBtn = MenuScene.Button(root.transform, (MenuBtnType)1, false);
            MenuScene.Manager(root, arsenalBtn, arsenal, ratingBtn, rating);
            root.SetActive(true);
            Frames(60);

            Transform banner = arsenal.transform.Find("_banner");
            Transform body = rating.transform.Find("_body");
            Assert.Equal(0f, banner.localPosition.y, 2);
            Assert.StartsWith("Nick Name: ", ((TextMesh)SceneParts.Get(arsenal, "_tMesh_nickName")).text);
            Assert.Equal(0, ((Transform)SceneParts.Get(rating, "_itemsContainer")).childCount);

            ratingBtn.OnMouseDown();
            Frames(90);

            Assert.True(ratingBtn.IsSelected);
            Assert.False(arsenalBtn.IsSelected);
            // 10 is the out height that MenuScene.Arsenal gave the banner; 0 is the in height that
            // both submenus were given.
            Assert.Equal(10f, banner.localPosition.y, 2);
            Assert.Equal(0f, body.localPosition.y, 2);
        }
    }
}
