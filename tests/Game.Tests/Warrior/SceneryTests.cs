/*
 * Each test joins a match through WarriorMatch.Join and uses SceneParts.Get and Set to find or
 * wire private parts. It then runs frames and checks transforms, active flags, the armed weapon
 * and a static setting. Turn lets the camera test compare Euler angles, which the engine reports
 * in [0, 360), with expected tilts that may be negative. The settings test puts the jump force
 * back at the end, because Settings is static and shared by every later test.
 */
using System.Collections.Generic;
using Game.Tests.Match;
using GameplayCore.BaseModels.Weapon;
using GameplayCore.Managers;
using GameplayCore.SpecificModels.Other;
using GameplayCore.SpecificModels.Other.BackgroundElements;
using GameplayCore.UI;
using GameplayCore.UI.RuntimeSettingsPanel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Warrior
{
    /// <summary>Scenery (spawn point, background camera, moving ground) and the in-match settings panel (UIRunSettPanel).</summary>
    public class SceneryTests : WarriorMatch
    {
        /// <summary>The signed difference of two angles in degrees, in [-180, 180).</summary>
        static float Turn(float a, float b)
        {
            // C#'s % keeps the sign of the dividend, so 540 is added to make the remainder
            // non-negative before the shift. For example, Turn(10, 350) gives (-340 + 540) % 360 -
            // 180 = 20, and Turn(350, -10) gives 0.
            return ((a - b) % 360f + 540f) % 360f - 180f;
        }

        [Fact]
        public void MySpawnPointRisesAndFlattensAndTheBackgroundCameraTiltsWithTheMainCamera()
        {
            Join();
            // The spawn list is indexed by the team's enum value, so team none picks its own
            // entry.
            SpawnPointObject spawn = ((List<SpawnPointData>)SceneParts.Get(Level, "_spawnPoints"))[(int)PunTeams.Team.none].SpawnPoint;
            GameObject sparks = ((ParticleSystem)SceneParts.Get(spawn, "_particleSystem")).gameObject;
            // Within 30 frames the spawn point first stands at full height with its sparks on, and
            // then, within 200 more, it is flat again with the sparks off.
            Assert.True(RunUntil(() => spawn.transform.localScale.y == 1f && sparks.activeSelf, 30));
            Assert.True(RunUntil(() => spawn.transform.localScale.y == 0f && !sparks.activeSelf, 200));

            BackgroundCamera back = new GameObject("BackgroundCamera").AddComponent<BackgroundCamera>();
            Transform cam = Camera.main.transform;
            // The controller is added to the main camera, and the new background camera is wired
            // into it by hand.
            SceneParts.Set(cam.gameObject.AddComponent<BackgroundCameraController>(), "_backgrCamera", back);
            // The engine stand-in moves no body by its velocity: the warrior is put further on.
            Me.transform.position = new Vector3(30, 15, 0);
            // Thirty frames let the main camera follow the warrior into positive x and y.
            Frames(30);
            Assert.True(cam.position.x > 1f && cam.position.y > 1f);
            Vector3 tilt = back.transform.eulerAngles;
            // The expected tilt is -y/15 about x and x/15 about y. Turn makes 359.999 and -0.001
            // equal, and the comparison is to three decimals.
            Assert.Equal(0f, Turn(tilt.x, -cam.position.y / 15f), 3);
            Assert.Equal(0f, Turn(tilt.y, cam.position.x / 15f), 3);
        }

        [Fact]
        public void AMovingGroundCarriesTheWarriorInRocketJump()
        {
            // Rocket jump mode is used with no bots, so the only warrior in the scene is the
            // player's.
            Join(SelectedGameType.SingleMode_RockJump, bots: 0);
            GameObject map = ((List<MapObjectData>)SceneParts.Get(Level, "_maps"))[0].MapObject;
            GameObject platform = new GameObject("Platform");
            // The platform is parented to the first map, so leaving it should hand the warrior
            // back to that map.
            platform.transform.SetParent(map.transform, false);
            platform.AddComponent<GroundObject>().IsMoving = true;
            Collider2D coll = platform.AddComponent<BoxCollider2D>();

            // Entering a ground object marked as moving makes the warrior a child of the platform.
            EngineLoop.CallMessage(Me.GroundChecker, "OnTriggerEnter2D", coll);
            Assert.Same(platform.transform, Me.transform.parent);
            float x = Me.transform.position.x;
            platform.transform.position += new Vector3(5, 0, 0);
            Frames(1);
            // As a child, the warrior follows the platform's 5-unit move within one frame, to two
            // decimals.
            Assert.Equal(x + 5, Me.transform.position.x, 2);

            EngineLoop.CallMessage(Me.GroundChecker, "OnTriggerExit2D", coll);
            Assert.Same(map.transform, Me.transform.parent);
        }

        [Fact]
        public void TheRuntimeSettingsPanelArmsTheWarriorAndSetsTheJumpForce()
        {
            Join();
            // The panel is built under the HUD root, the parent of UIControls.
            UIRunSettPanel panel = MatchScene.Make<UIRunSettPanel>("RunSett", UIControls.Instance.transform.parent);
            Frames(1);
            // After one frame the panel is inactive, so the test activates it by hand before it
            // clicks anything.
            Assert.False(panel.gameObject.activeSelf);
            panel.gameObject.SetActive(true);

            ((Button)SceneParts.Get(panel, "_bazookaBtn")).onClick.Invoke();
            Frames(1);
            // The skin expected after the bazooka button is the one the profile has set for the
            // bazooka.
            WeaponSkinsType bazooka = Database.PlayerData.ProfManager.Instance.DataGameProgress.CurrentSettedSkins[WeaponType.Bazooka];
            Assert.Equal(bazooka, Me.GetComponentInChildren<AGun>().GetWeaponSkinType);

            float jump = Settings.PLAYER_ForceJump;
            InputField field = (InputField)SceneParts.Get(panel, "_jumpInp");
            // The field opens showing the current jump force formatted by float.ToString.
            Assert.Equal(jump.ToString(), field.text);
            field.text = "70";
            // Setting text alone does not raise onEndEdit, so the end of the edit is invoked by
            // hand with the same string.
            field.onEndEdit.Invoke("70");
            Assert.Equal(70f, Settings.PLAYER_ForceJump);
            // The shared static setting is restored for the tests that run after this one.
            Settings.PLAYER_ForceJump = jump;
        }
    }
}
