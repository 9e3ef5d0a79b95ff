/*
 * Runs each debug tool by frames and engine messages, as its scene would. The tests cover the ping
 * text and the never-sleep screen, the triple-tap panel toggle, position sync from an owned
 * SyncTest to a remote one, TestDijkstra walking a small node graph, and the DragonBones weapon
 * and armour swaps. Input goes through the engine's test lists, which Dispose empties along with
 * drawn GUI text and the sleep timeout, so no state carries into the next test.
 */
using Assets.Scripts.TESTS.PhotonTest;
using DragonBones;
using GameplayCore.Managers.PathController;
using TESTS;
using TESTS.Commands;
using TESTS.PhotonTest;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tools
{
    /// <summary>The debug tools of src/TESTS and the loose test scripts, each driven by frames as in its scene.</summary>
    public class DebugToolTests : GameTest
    {
        public override void Dispose()
        {
            Input.TouchesForTests.Clear();
            Input.KeysDownForTests.Clear();
            Input.KeysUpForTests.Clear();
            Input.MouseButtonsDownForTests.Clear();
            GUI.DrawnForTests.Clear();
            // The ping test leaves the screen set never to sleep, so the system setting is
            // restored here.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            base.Dispose();
        }

        /// <summary>A one-finger tap held for one frame, then nothing for the given frames.</summary>
        private static void Tap(int pauseFrames)
        {
            Input.TouchesForTests.Add(new Touch { position = Vector2.zero, phase = TouchPhase.Began });
            Frames(1);
            Input.TouchesForTests.Clear();
            Frames(pauseFrames);
        }

        [Fact]
        public void PhotonTestTools_ShowThePing_AndKeepTheScreenAwake()
        {
            PhotonPingShow ping = Build<PhotonPingShow>("PhotonPingShow");
            Build<SecondScene>("SecondScene");
            Frames(1);

            EngineLoop.CallMessage(ping, "OnGUI");

            // OnGUI draws exactly one text, the ping as PhotonNetwork reports it.
            Assert.Equal(new[] { "PING: " + PhotonNetwork.GetPing() }, GUI.DrawnForTests);
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        }

        [Fact]
        public void TripleTapCommander_ActivatesItsObject_OnThreeQuickTapsOnly_EachTime()
        {
            GameObject panel = new GameObject("Panel");
            panel.SetActive(false);
            Build<TripleTapCommander>("TripleTapCommander", "_goToActivate", panel);
            Frames(1);

            // Each Tap takes one frame plus its pause: taps 21 frames apart never show the panel,
            // taps 3 frames apart do.
            Tap(20); Tap(20); Tap(20);
            Assert.False(panel.activeSelf);

            Tap(2); Tap(2); Tap(2);
            Assert.True(panel.activeSelf);

            panel.SetActive(false);
            // A mouse button reported down on three frames in a row counts as three quick taps and
            // shows the panel again, so the toggle works more than once.
            Input.MouseButtonsDownForTests.Add(0);
            Frames(3);
            Input.MouseButtonsDownForTests.Clear();
            Assert.True(panel.activeSelf);
        }

        [Fact]
        public void SyncTest_OwnerSendsItsPosition_RemoteCopyGlidesToIt()
        {
            SyncTest owner = Build<SyncTest>("SyncTest");
            // Ownership sets the role: the local player's view writes its position, while the view
            // owned by another player ID reads.
            owner.gameObject.AddComponent<PhotonView>().ownerId = PhotonNetwork.player.ID;
            SyncTest remote = Build<SyncTest>("SyncTest");
            remote.gameObject.AddComponent<PhotonView>().ownerId = PhotonNetwork.player.ID + 1;
            Frames(1);
            owner.transform.position = new Vector3(4, 2, 0);

            // The owner serializes into a writing stream, and its first sent value becomes the
            // data of a reading stream for the remote copy.
            PhotonStream sent = new PhotonStream(true, null);
            EngineLoop.CallMessage(owner, "OnPhotonSerializeView", sent, new PhotonMessageInfo());
            object[] data = { sent.ReceiveNext() };
            EngineLoop.CallMessage(remote, "OnPhotonSerializeView", new PhotonStream(false, data), new PhotonMessageInfo());
            // Sixty frames let the remote copy glide to the received position; the owner itself
            // must not move.
            Frames(60);

            Assert.True(Vector3.Distance(remote.transform.position, new Vector3(4, 2, 0)) < 0.01f);
            Assert.Equal(new Vector3(4, 2, 0), owner.transform.position);
        }

        [Fact]
        public void TestDijkstra_MovesItsPointAlongTheShortestPath()
        {
            GameObject graph = new GameObject("Paths");
            // The graph stays inactive until Nodes is filled, so PathManager starts with its links
            // already in place.
            graph.SetActive(false);
            // A to B to C is about 5.1 + 5.1 = 10.2 units, and A to D to C about 20.6 + 20.6 =
            // 41.2, so the shortest route goes by B.
            PathNode a = Node("A", 0, 0), b = Node("B", 5, 1), c = Node("C", 10, 0), d = Node("D", 5, -20);
            graph.AddComponent<PathManager>().Nodes = new[]
            {
                new PathManager.NodeStruct { Node = a, ConnectedNodes = new[] { b, d } },
                new PathManager.NodeStruct { Node = b, ConnectedNodes = new[] { c } },
                new PathManager.NodeStruct { Node = c, ConnectedNodes = new PathNode[0] },
                new PathManager.NodeStruct { Node = d, ConnectedNodes = new[] { c } },
            };
            graph.SetActive(true);
            TestDijkstra tool = Build<TestDijkstra>("TestDijkstra");
            tool.point1 = new GameObject("From");
            tool.point2 = new GameObject("To");
            // The target lies 0.5 above C and 5 from B, so C is the node nearest to it and ends
            // the route.
            tool.point2.transform.position = new Vector3(10, 0.5f, 0);
            Frames(1);

            // Space starts the walk; each frame the point's closest approach to B and to D is
            // recorded until it reaches C.
            Input.KeysDownForTests.Add(KeyCode.Space);
            Frames(1);
            Input.KeysDownForTests.Clear();
            float nearB = float.MaxValue, nearD = float.MaxValue;
            bool arrived = RunUntil(() =>
            {
                Vector3 p = tool.point1.transform.position;
                nearB = System.Math.Min(nearB, Vector3.Distance(p, b.transform.position));
                nearD = System.Math.Min(nearD, Vector3.Distance(p, d.transform.position));
                return Vector3.Distance(p, c.transform.position) < 0.01f;
            }, 300);

            Assert.True(arrived);
            // Passing within 0.5 of B and never within 5 of D shows the route took B.
            Assert.True(nearB < 0.5f);
            Assert.True(nearD > 5f);
        }

        private static PathNode Node(string id, float x, float y)
        {
            PathNode node = new GameObject(id).AddComponent<PathNode>();
            node.ID = id;
            node.transform.position = new Vector3(x, y, 0);
            return node;
        }

        [Fact]
        public void DragonBonesTests_PutTheWeaponAndTheArmourSetIntoTheirSlots()
        {
            UnityArmatureComponent warrior = new GameObject("Warrior").AddComponent<UnityArmatureComponent>();
            warrior.gameObject.AddComponent<TestDB>();
            // TestDB_newSet gets the set name iron in its field; the armour slots then hold
            // armatures named iron plus a piece suffix.
            SceneParts.Set(warrior.gameObject.AddComponent<TestDB_newSet>(), "_setName", "iron");
            Frames(1);

            // One frame with Space down and Z up drives both scripts together.
            Input.KeysDownForTests.Add(KeyCode.Space);
            Input.KeysUpForTests.Add(KeyCode.Z);
            Frames(1);
            Input.KeysDownForTests.Clear();
            Input.KeysUpForTests.Clear();

            Assert.Equal("weaponName", SlotArmature(warrior, "weaponSlot"));
            Assert.Equal("iron_h", SlotArmature(warrior, "(c)helmet"));
            Assert.Equal("iron_sl", SlotArmature(warrior, "(c)shoulder_left"));
            Assert.Equal("iron_hgr", SlotArmature(warrior, "(c)hand_glove_right"));
            Assert.Equal(0f, warrior.zSpace);
        }

        private static string SlotArmature(UnityArmatureComponent owner, string slot)
        {
            // Each slot's child armature display is a GameObject whose name tells what was put in
            // the slot.
            return ((GameObject)owner.armature.GetSlot(slot).childArmature.display).name;
        }
    }
}
