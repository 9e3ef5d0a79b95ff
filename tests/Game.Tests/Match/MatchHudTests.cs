/*
 * Plays one single-player deathmatch through Join and RunUntilState from MatchTest, then checks
 * the HUD at each step of one life cycle. The player kills a bot, is killed by the other bot, and
 * waits out the respawn. The test reads private text fields through SceneParts.Shown and Get.
 * Steps run in order because each one depends on the match state the previous one left.
 */
using System.Linq;
using Database.PlayerData;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using GameplayCore.UI;
using GameplayCore.UI.GameModePanels.DM;
using GameplayCore.UI.StatisticPanel;
using GameplayCore.UI.WarriorKillerData;
using GameplayCore.UI.WeaponSelection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.SceneParts;

namespace Game.Tests.Match
{
    /// <summary>
    /// The HUD follows the match (timer and roster, combo, gold, kill feed,
    /// killer panel, the weapon selector for the next life, the respawn countdown, controls).
    /// </summary>
    public class MatchHudTests : MatchTest
    {
        [Fact]
        public void TheHudShowsTimerRosterComboGoldKillerAndNextWeaponsAndHidesTheControlsUntilRespawn()
        {
            // With the default two bots and a 60-second round, the roster below should list three
            // warriors.
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch, roundSeconds: 60);
            RunUntilState(lm, GameModeStates.GameOn);
            UIDmTimePlayerView roster = Object.FindObjectOfType<UIDmTimePlayerView>();
            UIGoldHolder gold = MatchScene.Make<UIGoldHolder>("Gold", UIControls.Instance.transform.parent);
            // 90 frames of 1/60 s are 1.5 s of match time, so the 60-second clock reads 00:58.
            Frames(90);
            Assert.Equal("00:58", roster.TimerText.text);
            Assert.Equal("0", Shown(gold, "_goldTField"));

            // Bot 1000 dies by the player's hand, which should feed the combo panel, the roster
            // score and the level's gold in one go.
            Hit(lm.Game.GetBotPlayerByID(1000), PhotonNetwork.player.ID);
            Assert.Equal("+2", Shown(UIComboPanel.Instance, "_comboField"));
            Frames(70);
            Transform rows = (Transform)Get(roster, "_playerAvatarsContainer");
            Assert.Equal(3, rows.childCount);
            UIDmPlayerAvatarItem top = rows.GetChild(0).GetComponent<UIDmPlayerAvatarItem>();
            Assert.Equal(("Tester", "2"), (Shown(top, "_nickNameField"), Shown(top, "_scoreField")));
            // The gold panel is compared with the profile's per-level gold, so the test needs no
            // fixed reward amount.
            int earned = ProfManager.Instance.DataGameProgress.GOLD_byLevel;
            Assert.True(earned > 0);
            Assert.Equal(earned.ToString(), Shown(gold, "_goldTField"));

            // The deck swaps the first two slots: card 1 now sits in slot 0 and card 0 in slot 1.
            ProfManager.Instance.DataGameProgress.SwitchWeaponCards(0, 1);
            ABasePlayer dead = lm.Game.MyWarrion;
            // The killer id 1001 is the bot that the kill feed and the killer panel name "Bot 2".
            Hit(dead, 1001);
            Assert.True(RunUntil(() => !UIControls.Instance.gameObject.activeSelf, 300));
            Assert.Contains("Bot 2 killed Tester", KillingInfo.Instance.GetComponent<Text>().text);
            Assert.True(RunUntil(() => Shown(UIKillerPanel.Instance, "_nickName") == "Bot 2", 300));
            // The selector lists the cards in their own order, each item carrying the card's slot.
            Assert.Equal(new[] { 1, 0, 2, 3 }, UIWeaponSelector.Instance.PanelGroup.Cast<Transform>()
                .Select(t => (int)Get(t.GetComponent<UIWeaponItem>(), "_cardIndex")));

            // The countdown text starts empty and fills once the respawn delay begins; the next
            // check only proves that it counts down by one, whatever its first value.
            Assert.True(RunUntil(() => Shown(TimingInfo.Instance, "_delayWarriorCreationText") != "", 120));
            int first = int.Parse(Shown(TimingInfo.Instance, "_delayWarriorCreationText"));
            Assert.True(RunUntil(() => Shown(TimingInfo.Instance, "_delayWarriorCreationText") == (first - 1).ToString(), 120));
            // The respawn is detected by a new warrior object replacing the dead one, not by its
            // health.
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null && lm.Game.MyWarrion != dead, 600));
            Assert.True(RunUntil(() => UIControls.Instance.gameObject.activeSelf, 600));
            Assert.Equal("", Shown(TimingInfo.Instance, "_delayWarriorCreationText"));
        }
    }
}
