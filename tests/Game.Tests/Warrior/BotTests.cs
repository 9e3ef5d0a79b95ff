using System.Collections.Generic;
using System.Linq;
using Bots;
using Bots.Behaviour;
using GameplayCore.BaseModels.Ammunition;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.BaseModels.Weapon;
using GameplayCore.Managers.PathController;
using GameplayCore.SpecificModels.Other;
using UnityEngine;
using Xunit;

namespace Game.Tests.Warrior
{
    public class BotTests : WarriorMatch
    {
        [Fact]
        public void TeamModeFillsTheRosterOnBothSidesAndSpawnsArmedBots()
        {
            Join(SelectedGameType.SingleMode_TDM, bots: 2, waitBots: true);

            Assert.Equal(2, BotManager.playerList.Length);
            Assert.Equal(PunTeams.Team.red, PhotonNetwork.player.GetTeam());
            Assert.Equal(new[] { PunTeams.Team.blue, PunTeams.Team.red }, BotManager.playerList.Select(b => b.GetTeam()));
            foreach (ABasePlayer bot in new[] { Bot(0), Bot(1) })
            {
                Assert.NotNull(bot.GetComponent<BotBehaviour>());
                Assert.NotNull(bot.GetComponentInChildren<AGun>());
            }
            // Team mates share a family: the red bot is on my side, the blue one is not.
            Assert.Equal(new[] { -101, -100 }, new[] { Bot(0), Bot(1) }.OrderBy(b => b.MyPhotonID).Select(b => b.FamilyID));
        }

        [Fact]
        public void AChosenDifficultyGivesTheBotsLevelsWithinItsBounds()
        {
            // As the cheat code "hard 4" sets it.
            Settings.CurrentLevelDiff = LevelDifficulty.VeryHard;
            try
            {
                Join(bots: 3, waitBots: true);
                IntVec2 bounds = Settings.LevelsDiffDesc[LevelDifficulty.VeryHard];
                Assert.All(BotManager.playerList, b => Assert.InRange((int)b.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_level]], bounds.x, bounds.y));
                Assert.InRange(Bot(0).GetComponent<BotBehaviour>().Level, bounds.x, bounds.y);
            }
            finally
            {
                Settings.CurrentLevelDiff = LevelDifficulty.AutoSelect;
            }
        }

        [Fact]
        public void BotLeavesIdleToFollowItsPathAndStopsOnDeath()
        {
            Join(waitBots: true);
            ABasePlayer bot = Bot(0);
            BotBehaviour brain = bot.GetComponent<BotBehaviour>();
            // It stands at the first node, I two nodes away (the scene's nodes lie at x = 0, 10, 20).
            bot.transform.position = new Vector3(0, 1, 0);
            Me.transform.position = new Vector3(20, 1, 0);
            Assert.True(RunUntil(() => brain.CurrentState.GetType().Name == "MoveToTarget" && brain.LeftJoystick.x > 0, 300));
            List<Vector2> path = (List<Vector2>)SceneParts.Get(brain.CurrentState, "_path");
            Assert.Equal(new[] { new Vector2(10, 0), new Vector2(20, 0) }, path);
            Frames(2);
            Assert.True(bot.RigBody2D.velocity.x > 0);

            bot.DirectHit(Me.FamilyID, bot.Armor + bot.Health, WeaponSkinsType.AK47_default, WeaponRariryType.Simply, 1);
            Assert.IsType<Bots.Behaviour.States.Death>(brain.CurrentState);
            Assert.Equal(Vector2.zero, brain.LeftJoystick);
        }

        [Fact]
        public void BotFiresAtMeOnlyWhileNoObstacleStandsBetweenUs()
        {
            Join(waitBots: true);
            ABasePlayer bot = Bot(0);
            AGun gun = bot.GetComponentInChildren<AGun>();
            int full = gun.TotalBulletsLeftInMagazine;
            System.Func<ABaseAmmo[]> botAmmo = () => Object.FindObjectsOfType<ABaseAmmo>().Where(a => a.FamilyID == bot.FamilyID).ToArray();
            // Both stand on the ground, eight units apart; the bot turns to me as it sets out along its path.
            bot.transform.position = new Vector3(0, 1, 0);
            Me.transform.position = new Vector3(8, 1, 0);
            // A wall between us: a typed object that is not a player blocks the aim ray.
            GameObject wall = new GameObject("Wall");
            wall.transform.position = new Vector3(4, 2, 0);
            wall.AddComponent<BoxCollider2D>().size = new Vector2(1, 3);
            wall.AddComponent<GroundObject>();

            Assert.False(RunUntil(() => botAmmo().Length > 0, 300));
            Assert.Equal(full, gun.TotalBulletsLeftInMagazine);

            Object.Destroy(wall);
            Assert.True(RunUntil(() => botAmmo().Length > 0, 300));
            Assert.True(gun.TotalBulletsLeftInMagazine < full);
        }

        [Fact]
        public void PathGoesNodeByNodeAndAnUnreachableTargetGivesOnlyItsNode()
        {
            GameObject go = new GameObject("Paths");
            go.SetActive(false);
            PathNode[] n = Enumerable.Range(0, 4).Select(i =>
            {
                PathNode node = SceneParts.Add<PathNode>("N" + i, go.transform);
                node.ID = "n" + i;
                node.transform.position = new Vector3(i * 10, 0, 0);
                return node;
            }).ToArray();
            PathManager paths = go.AddComponent<PathManager>();
            // n0 - n1 - n2 linked one way only (the links go both ways); n3 stands alone.
            paths.Nodes = new[]
            {
                new PathManager.NodeStruct { Node = n[0], ConnectedNodes = new[] { n[1] } },
                new PathManager.NodeStruct { Node = n[1], ConnectedNodes = new[] { n[2] } },
                new PathManager.NodeStruct { Node = n[2], ConnectedNodes = new PathNode[0] },
                new PathManager.NodeStruct { Node = n[3], ConnectedNodes = new PathNode[0] }
            };
            go.SetActive(true);

            // From the node nearest the start to the node nearest the target.
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(10, 0), new Vector2(20, 0) }, paths.GetPath(new Vector2(1, 1), new Vector2(19, 1)));
            Assert.Equal(new[] { new Vector2(20, 0), new Vector2(10, 0), new Vector2(0, 0) }, paths.GetPath(new Vector2(21, 1), new Vector2(-3, 1)));
            // No link reaches n3: no route, only the target's own node, and no throw.
            Assert.Equal(new[] { new Vector2(30, 0) }, paths.GetPath(new Vector2(1, 1), new Vector2(31, 1)));
        }
    }
}
