/*
 * Adds DeathByPress to the local warrior in a single-player deathmatch and checks that two mouse
 * clicks kill it only when they come close together. Click holds the left button for one frame and
 * then waits, so its pause sets the gap between presses.
 */
using Game.Tests.Match;
using Game.Tests.Warrior;
using GameplayCore.Managers;
using TESTS.Commands;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tools
{
    /// <summary>DeathByPress on the local warrior of a single-player match.</summary>
    public class DeathByPressTests : MatchTest
    {
        public override void Dispose()
        {
            Input.MouseButtonsDownForTests.Clear();
            base.Dispose();
        }

        private static void Click(int pauseFrames)
        {
            Input.MouseButtonsDownForTests.Add(0);
            Frames(1);
            Input.MouseButtonsDownForTests.Clear();
            Frames(pauseFrames);
        }

        [Fact]
        public void DoubleClick_KillsTheWarrior_SlowClicksDoNot()
        {
            WarriorPrefabs.Register();
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch, 30, 0);
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null));
            Frames(10);
            var warrior = lm.Game.MyWarrion;
            warrior.gameObject.AddComponent<DeathByPress>();
            Frames(1);

            // Each Click takes one frame plus its pause: presses 41 frames apart leave the warrior
            // alive, presses 4 frames apart put it in the Death state.
            Click(40);
            Click(40);
            Assert.NotEqual("Death", warrior.CurrentState_AUX.GetType().Name);

            Click(3);
            Click(3);
            Assert.Equal("Death", warrior.CurrentState_AUX.GetType().Name);
        }
    }
}
