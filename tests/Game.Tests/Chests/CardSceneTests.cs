/*
 * Opens a TYPE2 chest on a started game, loads the "ChestOpen" scene built by
 * ChestScenes.BuildChestOpen and taps through it one gift at a time. At each pause it records the
 * tap button's title, and on the first pause the gold text on the card. It then checks that the
 * scene hands over to "Main", that every pause but the last shows one localized title and the last
 * shows another, and that the first card carries the chest's 150 gold.
 */
using System.Collections.Generic;
using Database.PlayerData;
using GiveCardChestScene.CardManager;
using GiveCardChestScene.TapManager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Chests
{
    /// <summary>The card-opening scene "ChestOpen".</summary>
    public class CardSceneTests : GameTest
    {
        public override void Dispose()
        {
            // Clearing the injected touches and resetting the "ChestOpen" builder to an empty one
            // keeps this test's input and scene builder out of the next test.
            Input.TouchesForTests.Clear();
            EngineLoop.RegisterScene("ChestOpen", () => { });
            base.Dispose();
        }

        [Fact]
        public void EachGiftPlaysInAndATapShowsNextThenExitLoadsMain()
        {
            EngineLoop.RegisterScene("ChestOpen", ChestScenes.BuildChestOpen);
            StartGame();
            UserData data = ProfManager.Instance.DataGameProgress;
            data.AddChest(ChestBoxesType.TYPE2);
            data.OpenChest(0);
            Frames(2);
            // The leading 1 counts the gold card, whose text is read on the first pause. Each
            // armor and each weapon entry adds one more; for example, 2 armor plus 3 weapon
            // entries make 6 pauses.
            int gifts = 1 + data.TempChestArmorGiveaway.Count + data.TempChestGiveaway.Count;
            SceneManager.LoadScene("ChestOpen");
            TapBtnController tap = Object.FindObjectOfType<TapBtnController>();
            CardController card = Object.FindObjectOfType<CardController>();
            TextMesh title = (TextMesh)SceneParts.Get(tap, "_btnTitleField");

            // Yields the tap controller's current state class name, or null before any state is
            // set.
            System.Func<string> state = () => tap.CurrentState == null ? null : tap.CurrentState.GetType().Name;
            List<string> shown = new List<string>();
            string goldShown = null;
            // Stops either when the scene has left "ChestOpen" or when every counted gift has been
            // seen, so an extra pause can't keep the loop running.
            while (SceneManager.GetActiveScene().name == "ChestOpen" && shown.Count < gifts)
            {
                Assert.True(RunUntil(() => state() == "AwatingTap", 600));
                shown.Add(title.text);
                if (shown.Count == 1) goldShown = ((TextMesh)SceneParts.Get(card, "_tField_gold_quantity")).text;
                // One touch that is present for exactly one frame counts as a single tap. It is
                // cleared right after so the next frame does not read it again.
                Input.TouchesForTests.Add(new Touch());
                Frames(1);
                Input.TouchesForTests.Clear();
            }

            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 120));
            Dictionary<int, string> loc = Localizator.LocalizationDictionary[Settings.CurrentLanguage];
            List<string> expected = new List<string>();
            // Every pause except the last expects title 24 and the last expects title 25; with 4
            // gifts that is 24, 24, 24, 25.
            for (int i = 1; i < gifts; i++) expected.Add(loc[24]);
            expected.Add(loc[25]);
            Assert.Equal(expected, shown);
            Assert.Contains("150", goldShown);
        }
    }
}
