/*
 * Covers how the home submenu handles a stored chest and pending step rewards when it opens. The
 * first test queues two rewards and expects the chest in the first slot, the reward panel and
 * screen block shown, and the warrior dressed. Once the block turns off, the rewards must be paid
 * and the list left empty. The second test queues one reward whose XP stays below its bar and
 * expects it paid at once, with neither panel nor block.
 */
using System.Collections.Generic;
using Database.PlayerData;
using DragonBones;
using eSavca.Utils.Singletons;
using MainMenu.Submenu.Home;
using UnityEngine;
using Xunit;

namespace Game.Tests.Menu
{
    public class HomeTests : GameTest
    {
        [Fact]
        public void HomePlacesChestsPlaysPendingStepRewardsAndDressesTheWarrior()
        {
            StartGame();
            UserData user = SingletonEObject<ProfManager>.Instance.DataGameProgress;
            user.AddChest(ChestBoxesType.TYPE2);
            // Expected totals after both steps: gold 100 + 200 = 300, crystals 1 + 2 = 3, XP (100
            // − 0) + (50 − 0) = 150.
            user.StepRewards.Add(new StepRewardData { XP_from = 0, XP_to = 100, CurrBarLength = 100, Reward_Gold = 100, Reward_Crystels = 1 });
            user.StepRewards.Add(new StepRewardData { XP_from = 0, XP_to = 50, CurrBarLength = 150, Reward_Gold = 200, Reward_Crystels = 2 });

            HomeSubmenu home = MenuScene.OpenAlone(MenuScene.Home, 30);

            Transform slot0 = home.transform.Find("ChestPanel/Slot0");
            Assert.NotNull(slot0.Find("Chest").GetChild(0).GetComponent<ChestBox.Chest>());
            Assert.False(slot0.Find("Empty").gameObject.activeSelf);
            Assert.True(home.transform.Find("ChestPanel/Slot1/Empty").gameObject.activeSelf);
            Assert.True(home.transform.Find("StepRewards").gameObject.activeSelf);
            Assert.True(home.transform.Find("Block").gameObject.activeSelf);
            UnityArmatureComponent bull = home.GetComponentInChildren<UnityArmatureComponent>();
            Assert.NotNull(bull.armature.GetSlots().Find(s => s.childArmature != null));
            // The weapon container is a sibling of the body, because MenuScene.Home puts both
            // under the Warrior object.
            Transform weapon = bull.transform.parent.Find("Weapon");
            Assert.Equal(WeaponSkinsType.AK47_default, weapon.GetComponentInChildren<GameplayCore.BaseModels.Weapon.AGun>().GetWeaponSkinType);

            GameObject block = home.transform.Find("Block").gameObject;
            // The block stays up while the rewards play; the test allows a limit of 1200 for it to
            // go.
            Assert.True(RunUntil(() => !block.activeSelf, 1200));

            FirebaseRDB cloud = SingletonEMonoBehaviour<FirebaseRDB>.Instance;
            SingletonEObject<ProfManager>.Instance.Initialize();
            Assert.Empty(SingletonEObject<ProfManager>.Instance.DataGameProgress.StepRewards);
            Assert.Equal(300, cloud.UserCurrency[CurrencyType.Gold]);
            Assert.Equal(3, cloud.UserCurrency[CurrencyType.Crystals]);
            Assert.Equal(150, cloud.UserXP);
            Assert.True(home.transform.Find("ChestPanel").gameObject.activeSelf);
        }
    
        [Fact]
        public void ASingleStepBelowItsBarIsGivenAtOnceWithoutTheRewardPanel()
        {
            StartGame();
            UserData user = SingletonEObject<ProfManager>.Instance.DataGameProgress;
            // XP_to 40 is under CurrBarLength 100, and the asserted XP of 30 is 40 − 10.
            user.StepRewards.Add(new StepRewardData { XP_from = 10, XP_to = 40, CurrBarLength = 100, Reward_Gold = 25 });

            HomeSubmenu home = MenuScene.OpenAlone(MenuScene.Home, 30);

            Assert.Empty(user.StepRewards);
            Assert.True(home.transform.Find("ChestPanel").gameObject.activeSelf);
            Assert.False(home.transform.Find("StepRewards").gameObject.activeSelf);
            Assert.False(home.transform.Find("Block").gameObject.activeSelf);
            // The cloud values are read only after a few more frames, not straight after opening.
            Frames(5);
            Assert.Equal(30, SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP);
            Assert.Equal(25, SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserCurrency[CurrencyType.Gold]);
        }
    }
}
