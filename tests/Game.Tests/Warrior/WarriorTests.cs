/*
 * Plays the Bull warrior of a joined match through the HUD, meaning the sticks, the attack view
 * buttons and the jetpack button, and through trigger and collision messages sent with
 * EngineLoop.CallMessage. It then checks state machines, velocities, ammo counts, profile data,
 * bot damage and kill counts. The static properties look up the live objects on each read, so Gun
 * follows a weapon taken from a bonus, and Ammo lists whatever ammo is in the scene at that
 * moment. Contacts are delivered by hand: a hit sends OnCollisionEnter2D to both bodies in turn,
 * and pickups send OnTriggerEnter2D to the warrior.
 */
using System.Linq;
using Bots;
using Bots.Behaviour;
using Database.PlayerData;
using eSavca.StateMachine;
using GameplayCore.BaseModels.Ammunition;
using GameplayCore.BaseModels.JetPack.Behaviour;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.BaseModels.Warrior.AimSystem;
using GameplayCore.BaseModels.Warrior.AimSystem.States;
using GameplayCore.BaseModels.Warrior.BasicBehaviour;
using GameplayCore.BaseModels.Weapon;
using GameplayCore.SpecificModels.Other;
using GameplayCore.SpecificModels.Warrior;
using GameplayCore.SpecificModels.Warrior.BullStates;
using GameplayCore.UI.JetPackActivator;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Warrior
{
    public class WarriorTests : WarriorMatch
    {
        /// <summary>
        /// The profile's copy of the magazine count, which the tests compare with the gun's own
        /// count.
        /// </summary>
        static int Magazine => ProfManager.Instance.DataGameProgress.CurrentMagazineAmmunition;
        static AGun Gun => Me.GetComponentInChildren<AGun>();
        static ABaseAmmo[] Ammo => Object.FindObjectsOfType<ABaseAmmo>();
        /// <summary>
        /// The current fuel, read from the jetpack's private field.
        /// </summary>
        static float Fuel => (float)SceneParts.Get(Me.JetPack, "_currentFuelValue");

        [Fact]
        public void PressedMoveStickRunsTheWarriorOnTheGroundAndReleaseStopsIt()
        {
            Join();
            MoveStick.OnPointerDown(null);
            MoveStick.SetAxes(1, 0);
            // Within three frames of the press, the warrior enters Run and plays Run_01.
            Assert.True(RunUntil(() => Me.CurrentState_AUX is Run, 3));
            Assert.Equal("Run_01", Me.BodyWarrior.animation.lastAnimationName);
            // The ground checker finds the scene's ground strip: it runs on while the stick is held.
            Assert.False(RunUntil(() => !(Me.CurrentState_AUX is Run), 120));
            Assert.True(Me.RigBody2D.velocity.x > 0);

            MoveStick.OnPointerUp(null);
            Frames(3);
            Assert.IsType<Idle>(Me.CurrentState_AUX);
            // Releasing the stick brings it back to Idle with zero velocity within three frames.
            Assert.Equal(Vector2.zero, Me.RigBody2D.velocity);
        }

        [Fact]
        public void AimStickAimsTheHandsAndTurnsTheBody()
        {
            Join();
            // Aiming down and to the left for two frames.
            Hold(AimStick, -0.5f, -0.8f, 2);

            // Aiming left turns the body by giving it a negative x scale.
            Assert.True(Me.transform.Find("Body").localScale.x < 0);
            IAimBasicState aim = ((IStateObject<IAimBasicState>)Me.AimController).CurrentState;
            Assert.IsType<AimDown>(aim);
            // The folded angle: atan2(-0.8, -0.5) is -122 degrees, folded to -58 of 90.
            Assert.Equal(0.64f, ((DragonBones.AnimationState)SceneParts.Get(aim, "AimState")).weight, 2);
        }

        [Fact]
        public void AimStickFiresOneShotPerCooldownAndTheAmmoFlies()
        {
            Join();
            int full = Gun.TotalBulletsLeftInMagazine;
            // Three frames of aiming right fire exactly one shot. The gun, the profile and the HUD
            // Magazine text all drop by one.
            Hold(AimStick, 1, 0, 3);

            Assert.Equal(full - 1, Gun.TotalBulletsLeftInMagazine);
            Assert.Equal(full - 1, Magazine);
            Assert.Equal((full - 1).ToString(), AttackView.GetComponentsInChildren<Text>().Single(t => t.name == "Magazine").text);
            ABaseAmmo bullet = Assert.Single(Ammo);
            // The bullet carries at least the gun's damage as its hit force, and it moves right
            // over the next two frames.
            Assert.True(bullet.HitForce >= Gun.Damage);
            float x = bullet.transform.position.x;
            Frames(2);
            Assert.True(bullet.transform.position.x > x);

            // Kalashnikov fires 1/SpeedAttack apart: held for a second, a few more shots, not one per frame.
            Frames(60);
            // After about 63 frames held, between 2 and 10 shots have left the magazine in total.
            Assert.InRange(full - Magazine, 2, 10);
        }

        [Fact]
        public void ZoomGunAimsWhileHeldAndFiresOnRelease()
        {
            Join();
            GameObject bonus = new GameObject("Bonus");
            // The bonus's type is set through its private field, and the pickup arrives as a
            // trigger on the warrior.
            SceneParts.Set(bonus.AddComponent<BonusWeapon>(), "_type", WeaponType.AWP);
            EngineLoop.CallMessage(Me, "OnTriggerEnter2D", bonus.AddComponent<BoxCollider2D>());
            Frames(1);
            Assert.Equal(WeaponZoomType.Laser, Gun.ZoomType);

            Hold(AimStick, 1, 0, 10);
            // While held, the AWP only aims: no ammo exists yet, and its zoom system shows the
            // scope laser.
            Assert.Empty(Ammo);
            Assert.NotNull(Gun.ZoomSys.GetComponentInChildren<GameplayCore.SpecificModels.ProjectileLine.AwpScopeLaser>());
            AimStick.OnPointerUp(null);
            Frames(2);
            // Release fires a single BulletAWP and removes the zoom system.
            Assert.IsType<GameplayCore.SpecificModels.Ammo.BulletAWP>(Assert.Single(Ammo));
            Assert.Null(Gun.ZoomSys);
        }

        [Fact]
        public void ReloadButtonRefillsTheMagazineBulletByBulletFromTheReserve()
        {
            Join();
            int full = Gun.TotalBulletsLeftInMagazine, reserve = Gun.TotalBulletsLeft;
            Hold(AimStick, 1, 0, 90);
            AimStick.OnPointerUp(null);
            Frames(2);
            // The shot count is taken from the profile's magazine. At least three shots are needed
            // so that the reload has several steps to record.
            int fired = full - Magazine;
            Assert.True(fired >= 3);

            AttackView.ReloadBtn.Btn.onClick.Invoke();
            Assert.True(Me.IsReloading());
            var seen = new System.Collections.Generic.List<int> { Magazine };
            // Each distinct magazine value is recorded until the reload ends.
            Assert.True(RunUntil(() => { if (seen.Last() != Magazine) seen.Add(Magazine); return !Me.IsReloading(); }, 600));
            // The magazine must climb one bullet at a time. For example, with full = 30 and fired
            // = 5, seen is 25, 26, 27, 28, 29, 30.
            Assert.Equal(Enumerable.Range(full - fired, fired + 1), seen);
            Assert.Equal(reserve - fired, Gun.TotalBulletsLeft);
        }

        [Fact]
        public void AnEmptyMagazineReloadsByItself()
        {
            Join();
            AimStick.OnPointerDown(null);
            AimStick.SetAxes(1, 0);
            // The stick is held until a reload starts by itself, within 1200 frames, and at that
            // moment the magazine is empty.
            Assert.True(RunUntil(() => Me.IsReloading(), 1200));
            Assert.Equal(0, Magazine);
            AimStick.OnPointerUp(null);
            Assert.True(RunUntil(() => !Me.IsReloading(), 600));
            Assert.True(Magazine > 0);
        }

        [Fact]
        public void ShotsHitABotTakingArmourThenHealthDownToItsDeath()
        {
            Join(waitBots: true);
            ABasePlayer bot = Bot(0);
            // A DeathMatch bot plays on no team, in a family of its own: my shots hurt it.
            Assert.Equal(PunTeams.Team.none, BotManager.playerList.Single().GetTeam());
            Assert.Equal(BotManager.playerList.Single().ID, bot.FamilyID);
            // No critical hits, so each shot takes the gun's damage d. Armour and health 1.5 d:
            // the first shot takes armour only, the second the rest of it and then health, the third kills.
            SceneParts.Set(Gun, "_critCh", 0f);
            float d = Gun.Damage;
            bot.Armor = 1.5f * d;
            bot.Health = 1.5f * d;
            // With d = 10, armour and health go from (15, 15) to (5, 15), then (0, 10), then (0,
            // 0).
            foreach ((float, float) expected in new[] { (0.5f * d, 1.5f * d), (0f, d), (0f, 0f) })
            {
                ABaseAmmo[] before = Ammo;
                Hold(AimStick, 1, 0, 3);
                // Only the new ammo of the player's own family is taken, which leaves out shots
                // the bot may fire meanwhile.
                ABaseAmmo bullet = Ammo.Except(before).Single(a => a.FamilyID == Me.FamilyID);
                AimStick.OnPointerUp(null);
                // The engine sends the contact to both bodies.
                EngineLoop.CallMessage(bot, "OnCollisionEnter2D", new Collision2D { collider = bullet.Coll2D });
                EngineLoop.CallMessage(bullet, "OnCollisionEnter2D", new Collision2D { collider = bot.Coll2D });
                Assert.Equal(expected, (bot.Armor, bot.Health));
                // The damage number shows above the bot.
                Assert.Equal("-" + d, GameplayCore.UI.DamageView.UIDamageManager.Instance.GetComponentsInChildren<Text>().Last().text);
                Frames(60);
            }
            Assert.IsType<Death>(bot.CurrentState_AUX);
            Assert.IsType<Bots.Behaviour.States.Death>(bot.GetComponent<BotBehaviour>().CurrentState);
            // The kill is counted once in the player's Photon custom properties.
            Assert.Equal(1, (int)PhotonNetwork.player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalKills]]);
        }

        [Fact]
        public void TouchingGoldAddsItAndABonusWeaponArmsTheWarrior()
        {
            Join();
            int gold = ProfManager.Instance.DataGameProgress.GOLD_byLevel;
            GoldObject coin = new GameObject("Gold").AddComponent<GoldObject>();
            coin.GoldAmountContain = 5;
            Collider2D coinCollider = coin.gameObject.AddComponent<BoxCollider2D>();
            EngineLoop.CallMessage(Me, "OnTriggerEnter2D", coinCollider);
            // The same coin is touched twice, and the gold still rises by 5 only once.
            EngineLoop.CallMessage(Me, "OnTriggerEnter2D", coinCollider);
            Frames(1);
            Assert.Equal(gold + 5, ProfManager.Instance.DataGameProgress.GOLD_byLevel);
            // A frame later the coin object has been destroyed.
            Assert.True(coin == null);

            GameObject bonus = new GameObject("Bonus");
            SceneParts.Set(bonus.AddComponent<BonusWeapon>(), "_type", WeaponType.Bazooka);
            EngineLoop.CallMessage(Me, "OnTriggerEnter2D", bonus.AddComponent<BoxCollider2D>());
            Frames(1);
            Assert.Equal(ProfManager.Instance.DataGameProgress.CurrentSettedSkins[WeaponType.Bazooka], Gun.GetWeaponSkinType);
            // The bazooka bonus arms the profile's bazooka skin, which fires rockets.
            Assert.Equal(AmmoType.Rocket, Gun.AmmoType);
        }

        [Fact]
        public void ARocketBlastHurtsTheBotWithinItsRadiusAndNotTheOneBeyond()
        {
            // Two bots are needed, one inside the blast radius and one beyond it.
            Join(bots: 2, waitBots: true);
            GameObject bonus = new GameObject("Bonus");
            SceneParts.Set(bonus.AddComponent<BonusWeapon>(), "_type", WeaponType.Bazooka);
            EngineLoop.CallMessage(Me, "OnTriggerEnter2D", bonus.AddComponent<BoxCollider2D>());
            Frames(1);
            ABasePlayer near = Bot(0), far = Bot(1);
            near.transform.position = new Vector3(12, 1, 0);
            far.transform.position = new Vector3(18, 1, 0);
            (float, float) nearLife = (near.Armor, near.Health), farLife = (far.Armor, far.Health);
            // The bazooka aims while the stick is held and fires on release.
            Hold(AimStick, 1, 0, 3);
            AimStick.OnPointerUp(null);
            Frames(2);
            // After release, exactly one ammo object belongs to the player's family: the rocket.
            ABaseAmmo rocket = Ammo.Single(a => a.FamilyID == Me.FamilyID);
            // The damage numbers are counted before the blast, so that only the new ones are
            // counted after.
            int numbers = GameplayCore.UI.DamageView.UIDamageManager.Instance.GetComponentsInChildren<Text>().Length;

            // It strikes the ground two units short of the near bot, eight short of the far one (the radius is four).
            rocket.transform.position = new Vector3(10, 1, 0);
            // The scene's ground strip provides the collider the rocket strikes.
            Collider2D ground = Object.FindObjectOfType<GroundObject>().GetComponent<Collider2D>();
            EngineLoop.CallMessage(rocket, "OnCollisionEnter2D", new Collision2D { collider = ground });

            // The near bot's armour and health together drop. The far bot's stay unchanged.
            Assert.True(near.Armor + near.Health < nearLife.Item1 + nearLife.Item2);
            Assert.Equal(farLife, (far.Armor, far.Health));
            // One damage number: the near bot's.
            Assert.Equal(numbers + 1, GameplayCore.UI.DamageView.UIDamageManager.Instance.GetComponentsInChildren<Text>().Length);
        }

        [Fact]
        public void JetPackLiftsOnStickUpBurnsFuelAndRefillsWhenOff()
        {
            Join();
            Hold(MoveStick, 0, 1, 20);
            Assert.IsType<On>(Me.JetPack.CurrentState);
            Assert.True(Me.RigBody2D.velocity.y > 0);
            float burnt = Fuel;
            // Twenty frames of lift leave the tank below its full 30.
            Assert.True(burnt < 30f);

            MoveStick.OnPointerUp(null);
            Frames(20);
            Assert.IsType<Off>(Me.JetPack.CurrentState);
            // Twenty frames off switch the jetpack to Off and refill some fuel.
            Assert.True(Fuel > burnt);

            // Held until the tank is empty, it sleeps; refilled to the wake-up mark, it is Off again.
            Hold(MoveStick, 0, 1, 1);
            // The stick stays pressed after Hold, so the tank keeps burning until Sleep, within
            // 400 frames.
            Assert.True(RunUntil(() => Me.JetPack.CurrentState is Sleep, 400, 0.1f));
            MoveStick.OnPointerUp(null);
            Assert.True(RunUntil(() => Me.JetPack.CurrentState is Off, 400, 0.1f));
            // On waking, the fuel lies between the wake-up mark and the full 30.
            Assert.InRange(Fuel, Settings.PLAYER_JetPack_DisableUntilFuelFill, 30f);
        }

        [Fact]
        public void JetPackButtonTurnsTheJetPackOffAndOn()
        {
            Join();
            // A tank burnt below the wake-up mark: switched off, the jetpack sleeps until it refills to the mark.
            MoveStick.OnPointerDown(null);
            MoveStick.SetAxes(0, 1);
            // Fuel is burnt until it is at least 5 below the wake-up mark.
            Assert.True(RunUntil(() => Fuel < Settings.PLAYER_JetPack_DisableUntilFuelFill - 5, 200, 0.1f));
            MoveStick.OnPointerUp(null);
            Button btn = UIJetPackBtn.Instance.GetComponent<Button>();
            btn.onClick.Invoke();
            // After two clicks and a frame, the jetpack is in Sleep, and the held stick does not
            // light it.
            btn.onClick.Invoke();
            Frames(1);
            Assert.IsType<Sleep>(Me.JetPack.CurrentState);
            Hold(MoveStick, 0, 1, 5);
            Assert.IsNotType<On>(Me.JetPack.CurrentState);

            MoveStick.OnPointerUp(null);
            // After a third click, the held stick lights it again.
            btn.onClick.Invoke();
            Hold(MoveStick, 0, 1, 5);
            Assert.IsType<On>(Me.JetPack.CurrentState);
        }

        [Fact]
        public void SpecialButtonDashesTheBullUnhurtThenCoolsDown()
        {
            Join(waitBots: true);
            Bull bull = (Bull)Me;
            AttackView.SpecialAttackBtn.OnPointerDown(null);
            // A press and a release start the special attack, and ten frames later the Bull is
            // dashing.
            AttackView.SpecialAttackBtn.OnPointerUp(null);
            Frames(10);
            Assert.IsType<GameplayCore.SpecificModels.Warrior.BullStates.SpecialAttack>(((IStateObject<IBullState>)bull).CurrentState);
            Assert.True(bull.RigBody2D.velocity.magnitude > 0);
            // A bot's shot does it no harm meanwhile.
            float health = bull.Health;
            ABaseAmmo[] before = Ammo;
            // A bot's shot is fired, and its new ammo is delivered straight to the Bull as a
            // collision.
            Bot(0).BotAction_Attack();
            Frames(1);
            EngineLoop.CallMessage(bull, "OnCollisionEnter2D", new Collision2D { collider = Ammo.Except(before).Single().Coll2D });
            Assert.Equal(health, bull.Health);

            // The Bull returns to its default state within 120 frames, and ten frames later it can
            // be hurt again.
            Assert.True(RunUntil(() => ((IStateObject<IBullState>)bull).CurrentState is DefaultBehaviour, 120));
            Frames(10);
            Assert.False(bull.Undestructible);
            // The button sleeps for the cooldown: a press now starts nothing.
            AttackView.SpecialAttackBtn.OnPointerDown(null);
            AttackView.SpecialAttackBtn.OnPointerUp(null);
            Frames(2);
            Assert.IsType<DefaultBehaviour>(((IStateObject<IBullState>)bull).CurrentState);
        }
    }
}
