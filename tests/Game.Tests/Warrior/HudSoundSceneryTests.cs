/*
 * Drives a joined match through the HUD sticks and the ground checker's trigger messages, and
 * builds a lone sky object, then checks what follows through audio sources, state machines and
 * transforms. The first two tests start with WarriorMatch.Join, which leaves the warrior landed,
 * armed and Idle. The sky test needs no match and only runs frames. Hold presses a stick and never
 * lifts it, so each stick is released before the next one is held, and the next step sees only the
 * new input.
 */
using System.Linq;
using GameplayCore.BaseModels.Ammunition;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.BaseModels.Warrior.BasicBehaviour;
using GameplayCore.Managers;
using GameplayCore.SpecificModels.Other;
using GameplayCore.SpecificModels.Other.BackgroundElements.Sky;
using GameplayCore.SpecificModels.Other.BackgroundElements.Sky.States;
using GameplayCore.UI;
using GameplayCore.UI.WarriorKillerData;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Warrior
{
    public class HudSoundSceneryTests : WarriorMatch
    {
        [Fact]
        public void RunningShootingAndFlyingPlayTheirSounds()
        {
            Join();
            Hold(MoveStick, 1, 0, 1);
            // Single fails unless the warrior carries exactly one audio source at this point, so
            // the footstep source is the only one on it while running.
            AudioSource steps = Me.GetComponentsInChildren<AudioSource>().Single();
            // One frame held to the right is enough to start the looping footsteps at pitch 1.5.
            Assert.Equal(("Sound_FootStep_Grass", true, 1.5f, true), (steps.clip.name, steps.loop, steps.pitch, steps.isPlaying));
            MoveStick.OnPointerUp(null);

            Hold(AimStick, 1, 0, 3);
            // The shot's source is taken as the last one under the sound manager, that is, the
            // most recently placed child there.
            AudioSource shot = SoundManager.Instance.GetComponentsInChildren<AudioSource>().Last();
            Assert.Equal(("Sound_Weapon_Fire_Ak47", false, true), (shot.clip.name, shot.loop, shot.isPlaying));
            AimStick.OnPointerUp(null);

            // Holding the stick straight up lights the jetpack. Its burn loop plays on the
            // warrior, and its launch sound plays on the sound manager.
            Hold(MoveStick, 0, 1, 3);
            // Sources may have no clip yet, so the clip is checked for null before its name is
            // read.
            Assert.Contains(Me.GetComponentsInChildren<AudioSource>(), s => s.clip != null && s.clip.name == "Sound_FireBurn" && s.loop && s.isPlaying);
            Assert.Contains(SoundManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.clip != null && s.clip.name == "Sound_FireBurnLaunch");
        }

        [Fact]
        public void GroundCheckerReportsLeavingAndReachingTheGround()
        {
            Join();
            GameObject ground = new GameObject("Ground");
            ground.AddComponent<BoxCollider2D>();
            ground.AddComponent<GroundObject>();
            Collider2D groundCollider = ground.GetComponent<Collider2D>();

            // Leaving the ground trigger puts the warrior in Fly.
            EngineLoop.CallMessage(Me.GroundChecker, "OnTriggerExit2D", groundCollider);
            Assert.IsType<Fly>(Me.CurrentState_AUX);
            // A falling velocity on its own does not land it. It is still in Fly two frames later.
            Me.RigBody2D.velocity = new Vector2(0, -3);
            Frames(2);
            Assert.IsType<Fly>(Me.CurrentState_AUX);

            EngineLoop.CallMessage(Me.GroundChecker, "OnTriggerEnter2D", groundCollider);
            // Only the trigger entry lands it, and Idle must follow within 30 frames.
            Assert.True(RunUntil(() => Me.CurrentState_AUX is Idle, 30));
        }

        [Fact]
        public void SkyObjectDriftsFadesOutAndComesBackElsewhere()
        {
            GameObject cloud = new GameObject("Cloud");
            // The object stays inactive while its components and limits are set, so Awake and
            // OnEnable run only after the limits are in place.
            cloud.SetActive(false);
            cloud.AddComponent<SpriteRenderer>();
            SkyObject sky = cloud.AddComponent<SkyObject>();
            // Both ends of each range are equal, so the place where the cloud reappears is fixed:
            // y must come back as exactly 5.
            sky.HorLimits = new Vector2(100, 100);
            sky.VerticalLimits = new Vector2(5, 5);
            cloud.SetActive(true);

            Frames(2);
            Assert.IsType<Flying>(sky.CurrentState);
            // After two frames the cloud is flying and has drifted to negative x.
            Assert.True(cloud.transform.position.x < 0);
            Assert.True(RunUntil(() => sky.CurrentState is Disappear, 100, 1f));
            Assert.True(RunUntil(() => sky.CurrentState is Appear, 20, 1f));
            Assert.Equal(5f, cloud.transform.position.y);
            Assert.True(RunUntil(() => sky.CurrentState is Flying, 20, 1f));
            // Once it is back in Flying, it has faded fully in again.
            Assert.Equal(1f, cloud.GetComponent<SpriteRenderer>().color.a);
        }
    }
}
