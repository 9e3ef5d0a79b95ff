/*
 * Runs a networked warrior: the local player, its copies on other clients, and bots all use this
 * one component. Initialize builds the aim and attack controllers and the state graph, and works
 * out whether the warrior is ours, an ally or an enemy; then the owner sends its look and stats to
 * the other clients by Photon RPC, and copies that start uninitialized ask for them from Start.
 * Each physics step the owner feeds joystick input to the current state, the jetpack and the
 * attack controller, while copies replay received motion. Observers report hits so that damage is
 * applied on the owning client, which sends the new armor and health back out.
 */
using UnityEngine;
using eSavca.EventSystem;
using eSavca.Observer;
using eSavca.EventSystem.Streams;
using eSavca.Utils;
using DragonBones;
using CnControls;
using System.Collections;
using Database.Utils;
using Database.PlayerData;
using eSavca.Reference;
using GameplayCore.Managers;
using eSavca.StateMachine;
using GameplayCore.BaseModels.GameObj;
using Utils.Singletons;
using Utils.SomeHeplers;
using GameplayCore.Helpers;
using GameplayCore.Helpers.Checkers;
using GameplayCore.SpecificModels.Other;
using GameplayCore.BaseModels.Ammunition;
using Utils;
using GameplayCore.BaseModels.Warrior.BasicBehaviour;
using Factory;
using GameplayCore.BaseModels.Warrior.AimSystem;
using GameplayCore.BaseModels.Warrior.AttackSystem;
using GameplayCore.BaseModels.JetPack;
using GameplayCore.UI.JetPackActivator;
using Firebase.Database;
using Firebase.Auth;
using Bots;

namespace GameplayCore.BaseModels.Warrior {
	/// <summary>
	/// Subclasses supply the special attack through OnInit, ActivateSpecialAttack and
	/// RPC_DeactivateSpecialAttack, and override PlayerWarriorType so that armor slots and sets can
	/// be looked up.
	/// </summary>
	public abstract class ABasePlayer: ADynamicTurnAroundObject, IStateObject<IBaseBehaviour>, IRPC_Detectable {
		#region SERIALIZE_FIELDS
		[Tooltip(@"The body to manipulate with")]
		[SerializeField] DragonBones.UnityArmatureComponent _bodyWarrior;
		[SerializeField] AJetPack _jetPack;
		[SerializeField] Transform _weaponContainer;
		[SerializeField] GroundChecker _groundChecker;
		/// <summary>
		/// Base run speed. DressUpArmor adds the armor's MoveSpeed to it, and the Run state and
		/// Settings.PLAYER_SpeedRun read it live through Ref wrappers, so later changes reach them.
		/// </summary>
		[SerializeField] float _speedRun = 1;
		public DataPlayerViewer ViewPlayerData;
		[SerializeField] GameObject _centerObj;
		#endregion

		#region PRIVATE_FIELDS
		string _botNick = string.Empty;
		int _playerLevel;
		/// <summary>
		/// Set at the end of Initialize. PunRPCCall_BasePlayer_Init and Start check it, so a copy
		/// is set up once even if several Init messages arrive.
		/// </summary>
		bool FLAG_initDone;
		PlayerAllyType _allyType = PlayerAllyType.MyWarrior;
		AimController _aimController;
		AttackController _attackController;
		/// <summary>
		/// Set and cleared by joystick stream events. Bots get no such events, so Initialize starts
		/// them with the move flag already set.
		/// </summary>
		bool _aimJoystickIsPressed;
		bool _moveJoystickIsPressed;
		/// <summary>
		/// Stick sources read in FixedUpdate. Initialize builds them from CnInputManager axes only
		/// for human players, so for a bot something else has to assign them before FixedUpdate
		/// reads them.
		/// </summary>
		protected internal Ref<Vector2> LeftJoystick;
		protected internal Ref<Vector2> RightJoystick;
		Vector3 _rpc_bodyPos;
		/// <summary>
		/// Carries the critical flag of the last ammo hit from OnHit into DirectHit when the hit is
		/// applied on this client.
		/// </summary>
		bool _currentHitIscritical;
		/// <summary>
		/// Set when a SyncMove sample arrives and cleared by FixedUpdate once it is applied, so
		/// each sample is applied once.
		/// </summary>
		bool _rpc_updateVel;
		Vector2 _rpc_predictedPos;
		Vector2 _rpc_vel = Vector2.zero;
		Vector3 _offset = new Vector3(0, 3.2f, 0);
		#endregion

		#region PROTECTED_METHODS
		/// <summary>
		/// Called last in Initialize with a callback that the subclass runs when its special attack
		/// finishes.
		/// </summary>
		protected abstract void OnInit (System.Action specialAttackEndAction);
		protected abstract void ActivateSpecialAttack (Vector2 aimPosVal);
		protected abstract void RPC_DeactivateSpecialAttack ();
		/// <summary>
		/// Key into Settings.DragonWarriorSlots, Settings.DragonWarriorArmorSet and the armor buff
		/// table.
		/// </summary>
		protected internal virtual WarriorType PlayerWarriorType { get { return WarriorType.None; } }
		#endregion

		#region PT_PS
		public DragonBones.UnityArmatureComponent BodyWarrior { get { return _bodyWarrior; } }
		protected internal AJetPack JetPack { get { return _jetPack; } }
		protected internal Transform WeaponContainer { get { return _weaponContainer; } }
		public GroundChecker GroundChecker { get { return _groundChecker; } }
		public GameObject CenterObj { get { return _centerObj; } }
		public int PlayerLevel { get { return _playerLevel; } }
		public AimController AimController { get { return _aimController; } }
		public bool AimJoystickIsPressed { set { _aimJoystickIsPressed = value; } }
		#endregion

		/// <summary>
		/// Runs on the owner and, through the RPC below, on every other client. Only the owning
		/// non-bot copy updates the card index and broadcasts, so receivers, whose view is not
		/// theirs, do not echo the message.
		/// </summary>
		public void InstallWeapon (WeaponSkinsType weaponSkinType, WeaponRariryType weaponRarity, AmmoType forceToUseAmmo = AmmoType.None) {
			if (_attackController != null) {
				var critChance = FirebaseRDB.Instance.UserAttr[PlayerAdditionalAttr.CriticalChance];
				var critDamage = FirebaseRDB.Instance.UserAttr[PlayerAdditionalAttr.CriticalDamage];
				// The isMine argument falls back to true when there is no PhotonView, as after
				// InitializeAsBot removes it.
				_attackController.InstallWeapon(_weaponContainer, weaponSkinType, weaponRarity, _familyId, MyPhotonID, photonView != null ? photonView.isMine : true, critChance, critDamage, forceToUseAmmo);
			}

			if (!IsBotObject && photonView != null && photonView.isMine) {
				var weapTyp = DataUtils.GetWeaponType(weaponSkinType);
				ProfManager.Instance.DataGameProgress.CurrentUsedCardIndex 
				= FirebaseRDB.Instance.GetCardIndex(weapTyp, weaponRarity);

				photonView.RPC("PunRPCCall_BasePlayer_InstallWeapon", PhotonTargets.Others,
					new object[]{
						weaponSkinType, weaponRarity
					});
			}
		}

		/// <summary>
		/// Critical chance and damage come from the bot's Photon custom properties. The unboxing
		/// casts need them stored as float, or an InvalidCastException is thrown. No RPC is sent
		/// here.
		/// </summary>
		public void InstallBotWeapon (WeaponSkinsType weaponSkinType, WeaponRariryType weaponRarity, int level) {
			if (_attackController != null) {
				var critChance = (float)Bots.BotManager.GetPlayerWithID(MyPhotonID)
								 .CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_CritChance]];

				var critDamage = (float)Bots.BotManager.GetPlayerWithID(MyPhotonID)
								 .CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_CritDmg]];

				_attackController.InstallWeapon(_weaponContainer, weaponSkinType, weaponRarity, _familyId, MyPhotonID, photonView != null ? photonView.isMine : true, level, critChance, critDamage);
			}
		}

		/// <summary>
		/// Turns this object into a bot. Removing the PhotonView sends later code down the bot and
		/// null-view branches. Initialize gets levelBot + 1, so a bot of level 4 is set to level 5.
		/// </summary>
		public void InitializeAsBot (int ID, int famID, string nick, int levelBot) {
			_botNick = nick;

			// OnEnable ran while the view was still ours and subscribed this bot to the HUD and the sticks: drop that.
			OnDisable();
			Destroy(GetComponent<PhotonView>());	//!!!IMPORTANT 

			InitializeBaseBehaviour(famID, ID, true);
			Initialize(levelBot + 1);
		}

		#region MAIN_METHODS
		/// <summary>
		/// The order is level, input, controllers, alliance, states, jetpack, then the network
		/// handshake, and OnInit last.
		/// </summary>
		public void Initialize(int playerLevel) {
			_playerLevel = playerLevel;
			ViewPlayerData.SetLevel = _playerLevel;

			if (!IsBotObject) {
				LeftJoystick = new Ref<Vector2>(() => {
					return new Vector2(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"));
				});
				RightJoystick = new Ref<Vector2>(() => {
					return new Vector2(CnInputManager.GetAxis("Horizontal_RightJoystick"), CnInputManager.GetAxis("Vertical_RightJoystick"));
				});

				if (Settings.UseScreenAiming) {
					var obj = ObjectsFactory.Instance.GetGameObjectFromResources("UI/TouchAiming");
					obj.transform.SetParent(transform);
					obj.GetComponent<Canvas>().worldCamera = Camera.main;

					MoveJoystickSetter.Instance.Set_MoveBase(true);
					MoveJoystickSetter.Instance.Set_SnapFinger(true);
				}
				
				// Human players pass their Photon owner ID as both the family and the ID;
				// ChangeFamilyID can change the family later.
				InitializeBaseBehaviour(photonView.owner.ID, photonView.owner.ID);
			}
			else {
				_moveJoystickIsPressed = true;
			}

			// Settings is used through its type name, so this binding is shared; each call rebinds
			// it to the warrior initialized last.
			Settings.PLAYER_SpeedRun = new Ref<float>(() => { return _speedRun; }, (val) => { _speedRun = val; });
			// The controllers are added as components here, so each call to Initialize adds a new
			// pair.
			_aimController = gameObject.AddComponent<AimController>();
			_aimController.Init(_bodyWarrior);


			_attackController = gameObject.AddComponent<AttackController>();
			_attackController.Init(_bodyWarrior, IsBotObject);

			// Alliance as seen from the local client. A bot with FamilyID_Team_Red while the local
			// player is on team blue becomes Enemy. If the local player has no team, every bot and
			// every other player is Enemy. A non-bot whose ID is the local player's stays
			// MyWarrior.
			_allyType = PlayerAllyType.MyWarrior;
			PunTeams.Team myTeam = PhotonNetwork.player.GetTeam();
			if (IsBotObject) {
				if (myTeam == PunTeams.Team.none) {
					_allyType = PlayerAllyType.Enemy;
				}
				else if ((FamilyID == Settings.FamilyID_Team_Red && myTeam == PunTeams.Team.blue) ||
						 (FamilyID == Settings.FamilyID_Team_Blue && myTeam == PunTeams.Team.red)) {
					_allyType = PlayerAllyType.Enemy;
				}
				else {
					_allyType = PlayerAllyType.Ally;
				}
			}
			else {
				if (MyPhotonID != PhotonNetwork.player.ID) {
					PunTeams.Team thisPlayerTeam = photonView.owner.GetTeam();
					if (myTeam == PunTeams.Team.none) {
						_allyType = PlayerAllyType.Enemy;
					}
					else if (thisPlayerTeam != myTeam) {
						_allyType = PlayerAllyType.Enemy;
					}
					else {
						_allyType = PlayerAllyType.Ally;
					}
				}
			}

			#region STATES
			// Every state except Death can reach Death, and Death has no exits. Neutral can leave
			// only to Idle, Fly or Death. Fly and Jump cannot go straight to Run.
			var neutral = new Neutral(this);
			var stand = new Idle(this);
			var run = new Run(this, new Ref<float>(() => { return _speedRun; }));
			var fly = new Fly(this);
			var jump = new Jump(this);
			var death = new Death(this);

			neutral.AvailableStates = new ABaseBehaviour[] {
				stand, fly, death
			};

			stand.AvailableStates = new ABaseBehaviour[] {
				run, fly, jump,neutral, death
			};

			run.AvailableStates = new ABaseBehaviour[] {
				stand, fly, jump, neutral, death
			};

			fly.AvailableStates = new ABaseBehaviour[] {
				stand, neutral, death
			};

			jump.AvailableStates = new ABaseBehaviour[] {
				stand, neutral, death
			};

			death.AvailableStates = null;

			// The start state is Fly, assigned and enabled directly rather than through a
			// transition.
			_currState = fly;
			_currState.Enable();
			#endregion

			if (_jetPack != null) {
				_jetPack.Initialize(this,IsBotObject);
			}

			FLAG_initDone = true;

			// The owner resets the special cooldown to zero, listens to the jetpack button and
			// announces its direction as Unknown along with its weapon, armor type, stats and
			// jetpack state. A copy instead drops its ground checker and registers for the radar;
			// OnDestroy unregisters it.
			if (!IsBotObject) {
				if (photonView.isMine) {
					SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.SpecialAttackBtn.ActivateCoolDown(.0f);
					// The HUD's jetpack button dispatches UI_JetPackActivator_ON/OFF on itself (bots never listen).
					var jetPackBtn = FindObjectOfType<UIJetPackBtn>();
					if (jetPackBtn != null) jetPackBtn.AddEventListener(OnEventHandler);
					photonView.RPC("PunRPCCall_BasePlayer_Init", PhotonTargets.Others,
					new object[] {
						MovingDirection.Unknown,
						_attackController == null ? WeaponSkinsType.None : _attackController.CurrentWeaponSkinType,
						null,
					FirebaseRDB.Instance.CardArmor_MainWagon.Type,
					Armor,
					Health,
					!_jetPack.CurrentState.IsSleeping()
					});
				}
				else {					
					Destroy(_groundChecker.gameObject);
					SingletonPhotonPunBehaviour<LevelManager>.Instance.Game.AddRpcWarrior(this);//For Radar
				}
			}

			// The owning player sends the end to all clients, itself included, and a bot ends it
			// locally. On copies the callback does nothing, because they receive the owner's RPC.
			OnInit(() => {
				if (photonView != null && photonView.isMine && !IsBotObject) {
					photonView.RPC("PunRPCCall_BasePlayer_SpecialAttack_End", PhotonTargets.All);
				}
				else if (IsBotObject) {
					PunRPCCall_BasePlayer_SpecialAttack_End();
				}
			});
		}

		/// <summary>
		/// Changes only the family; _allyType, computed in Initialize, stays as it was.
		/// </summary>
		public void ChangeFamilyID (int id) {
			_familyId = id;
		}

		public void SimulateShootWeapon (float kickBackFirePower) {
			if (_attackController != null) {
				_attackController.OnGunShoot(kickBackFirePower);
			}
		}

		/// <summary>
		/// Needs Initialize to have run, since _attackController is null before then.
		/// </summary>
		public bool IsReloading () {
			return _attackController.IsReloading();
		}

		public bool IsInNeutralMode { get { return _currState is Neutral; } }

		/// <summary>
		/// Fires only for bots, at the aim controller's current position.
		/// </summary>
		public void BotAction_Attack () {
			if (IsBotObject) {
				_attackController.Fire(_aimController.AimingPosValue, _familyId);
			}
		}

		/// <summary>
		/// Each slot gets a child armature named armorSetName + "_" + an abbreviation made of the
		/// first letter of each underscore-separated piece of the text before "(c)". A slot
		/// "left_upper_arm(c)" in set "Gold" gives "Gold_lua". Copies stop after the visuals and
		/// show the stats they already hold.
		/// </summary>
		public virtual void DressUpArmor(string[] slotsName, string armorSetName, DragonArmorType dragonArmorType, int level) {
			var armature = BodyWarrior;

			slotsName.Each((slot, count) => {
				//Abbreviation Parcing
				string abbr = string.Empty;
				slot.SplitString("(c)")[0].SplitString("_").Each((splittedItem, countNr) => {
					abbr += splittedItem[0];
				});

				var childArmature = UnityFactory.factory.BuildArmature(
					((string)(armorSetName + "_" + abbr)), null, null, null);

				armature.armature.GetSlot(slot).childArmature = childArmature;
			});

			StartCoroutine(AdjustZSpace());

			#region RPC codes
			if (photonView != null && !photonView.isMine) {
				ViewPlayerData.Init(
					Armor,
					Health,
					photonView.owner.NickName, _allyType);
				return;
			}
			#endregion

			// Stats are rebuilt from zero. With Stamina 40 and XP sums of 100 armor and 200
			// health, the result is Armor 100 and Health 240. MoveSpeed is added to the run speed,
			// and FlySpeed replaces the jetpack's BuffForce.
			var buffStruct = DataUtils.GetArmorFinalBuffValue(PlayerWarriorType, dragonArmorType, level);

			Armor = 0;
			Health = 0;

			//Set Stamina
			Health += buffStruct.Stamina;

			_speedRun += buffStruct.MoveSpeed;

			//Set flySpeed
			if (_jetPack != null) {
				_jetPack.BuffForce = buffStruct.FlySpeed;
			}

			//Settle up XP data buff
			var xpLevelData = DataUtils.GetLevelDataByXP(
							  IsBotObject ? (int)Bots.BotManager.GetPlayerWithID(MyPhotonID)
							  .CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_XP]] :
							  FirebaseRDB.Instance.UserXP);

			//Add default sum
			Armor += xpLevelData.Sum_Armor;
			Health += xpLevelData.Sum_Health;

			// Only the owning human broadcasts; copies take the values in
			// PunRPCCall_BasePlayer_SyncArmorHealth.
			if (photonView != null && photonView.isMine && !IsBotObject) {
				photonView.RPC("PunRPCCall_BasePlayer_SyncArmorHealth", PhotonTargets.Others, Armor, Health);
			}


			ViewPlayerData.Init(
				Armor,
				Health,
				IsBotObject ? _botNick : photonView.owner.NickName, _allyType);
		}

		/// <summary>
		/// Keeps zSpace at 0.2 until the end of the current frame, then sets it to 0.1.
		/// </summary>
		IEnumerator AdjustZSpace () {
			BodyWarrior.zSpace = 0.2f;
			yield return new WaitForEndOfFrame();
			BodyWarrior.zSpace = 0.1f;
		}
		#endregion

		#region RPC_METHODS
		/// <summary>
		/// Only the first Init a copy receives does anything, because Initialize sets
		/// FLAG_initDone. The level comes from the owner's Player_Level property. The -1 armor
		/// level is never read here, since DressUpArmor returns early for views that are not ours.
		/// The sent armor, health, direction, weapon and jetpack state then overwrite the local
		/// values.
		/// </summary>
		[PunRPC]
		public void PunRPCCall_BasePlayer_Init (MovingDirection direction, WeaponSkinsType weaponSkinType, WeaponRariryType rarity, DragonArmorType armorType, float currentArmorValue, float currentHealthValue, bool jetPackOnShoulders) {
			if (!FLAG_initDone) {
				Initialize((int)photonView.owner.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_Level]]);

				DressUpArmor(Settings.DragonWarriorSlots[PlayerWarriorType],
							 Settings.DragonWarriorArmorSet[PlayerWarriorType][armorType],
							 armorType, -1);

				Armor = currentArmorValue;
				Health = currentHealthValue;
				ViewPlayerData.UpdateLifeValue(Armor, Health);

				//Change direction if needed
				if (direction != MovingDirection.Unknown && Direction != direction) {
					TurnAround();
				}

				if (weaponSkinType != WeaponSkinsType.None) {
					InstallWeapon(weaponSkinType, rarity);
				}

				if (_jetPack != null) {
					if (jetPackOnShoulders) {
						_jetPack.DirectWakeUp();
					}
					else {
						_jetPack.DirectSleep();
					}
				}
			}
		}


		//Synchronization initialization
		[PunRPC]
		public void PunRPCCall_BasePlayer_CallingForInit () {
			// Start sends this from copies that are not yet set up. Only the owner answers, with
			// its current state and then its rigidbody position.
			if (!photonView.isMine) {
				return;
			}

			photonView.RPC("PunRPCCall_BasePlayer_Init", PhotonTargets.Others,
						new object[] {
							Direction,
							_attackController == null ? WeaponSkinsType.None : _attackController.CurrentWeaponSkinType,
							_attackController == null ? WeaponRariryType.None : _attackController.CurrentWeapon.GetWeaponRarityType,
							FirebaseRDB.Instance.CardArmor_MainWagon.Type,
							Armor,
							Health,
							!_jetPack.CurrentState.IsSleeping()
						});

			photonView.RPC("PunRPCCall_BasePlayer_SyncPos", PhotonTargets.Others, RigBody2D.position);
		}

		[PunRPC]
		public void PunRPCCall_BasePlayer_JetPackOn () {
			_jetPack.DirectOn();
		}

		[PunRPC]
		public void PunRPCCall_BasePlayer_JetPackOff () {
			_jetPack.DirectOff();
		}

		[PunRPC]
		public void PunRPCCall_BasePlayer_JetPackSleep () {
			_jetPack.DirectSleep();
		}

		[PunRPC]
		public void PunRPCCall_BasePlayer_SetState (BasePlayerStates state) {
			// Maps the network state to the matching RPC_ call on the current state, which decides
			// whether to switch. Other values are ignored.
			if (state == BasePlayerStates.Fly) {
				if (_currState != null) {
					_currState.RPC_Fly();
				}
			}
			else if (state == BasePlayerStates.Idle) {
				if (_currState != null) {
					_currState.RPC_Idle();
				}
			}
			else if (state == BasePlayerStates.Run) {
				if (_currState != null) {
					_currState.RPC_Run();
				}
			}
			else if (state == BasePlayerStates.Jump) {
				if (_currState != null) {
					_currState.RPC_Jump();
				}
			}
		}

		[PunRPC]
		public void PunRPCCall_BasePlayer_InstallWeapon (WeaponSkinsType weaponSkinType, WeaponRariryType rarity) {
			// On receivers the view is not theirs, so InstallWeapon does not broadcast again.
			InstallWeapon(weaponSkinType, rarity);
		}

		[PunRPC]
		public void PunRPCCall_BasePlayer_AimSync (float horJoyVal, float vertJoyVal) {
			if (_aimController != null) {
				_aimController.OnSyncUpdate(horJoyVal, vertJoyVal);
			}
		}

		/// <summary>
		/// Observers send this to Others, so it returns everywhere except on the owning client;
		/// bots and single mode call it directly. When DirectHit returns true, the kill is reported
		/// with this warrior's ID and other clients are told to explode it. Otherwise they receive
		/// the new armor and health through the two-float overload.
		/// </summary>
		[PunRPC]
		public void PunRPCCall_BasePlayer_OnHit (int damageByFamilyID, float damageValue, WeaponSkinsType weaponSkinType, WeaponRariryType weaponRarType, int weaponLvl) {
			//RPC will be sent to allies, in this case we should skip and not do OnHit
			if (photonView != null && !photonView.isMine) {
				return;
			}

			var iscriticalHit = DirectHit(damageByFamilyID, damageValue, weaponSkinType, weaponRarType, weaponLvl, _currentHitIscritical);

			// Bots have no owner to send life values, so their bar is refreshed here.
			if (IsBotObject) {
				ViewPlayerData.UpdateLifeValue(Armor, Health);
			}

			if (iscriticalHit) {
				SingletonPhotonPunBehaviour<LevelManager>.Instance.Game.OnCriminal(MyKiller, MyKillerAssistance, (IsBotObject ? MyPhotonID: photonView.ownerId));

				if (photonView != null && !IsBotObject)
					photonView.RPC("PunRPCCall_BasePlayer_ExplosionBeforeDie", PhotonTargets.Others, MyKiller, MyKillerAssistance);
			}
			else {
				if (photonView != null && !IsBotObject)
					photonView.RPC("PunRPCCall_BasePlayer_OnHit", PhotonTargets.Others, Armor, Health);
			}
		}

		/// <summary>
		/// Sent by the owner after a non-fatal hit, so copies mirror its armor and health.
		/// </summary>
		[PunRPC]
		public void PunRPCCall_BasePlayer_OnHit (float newArmorValue, float newHealthValue) {
			DirectHitRpcGet(newArmorValue, newHealthValue);
		}

		/// <summary>
		/// Runs on other clients after the owner's fatal hit: it reports the kill with the owner's
		/// ID and explodes this copy.
		/// </summary>
		[PunRPC]
		public void PunRPCCall_BasePlayer_ExplosionBeforeDie (int killerID, int assistanceKillerID) {
			SingletonPhotonPunBehaviour<LevelManager>.Instance.Game.OnCriminal(killerID, assistanceKillerID, photonView.ownerId);

			DirectExplodeMe();
		}

		[PunRPC]
		public void PunRPCCall_BasePlayer_AnimationAdjustSpeed (float animSpeed) {
			if (_currState != null) {
				_currState.RPC_AnimSpeedSet(animSpeed);
			}
		}

		[PunRPC]
		public void PunRPCCall_BasePlayer_MeleeAxeAttack () {
			if (_attackController != null) {
				_attackController.MeleeAttack();
			}
		}

		/// <summary>
		/// Sent to All when the owner releases the special button, so every copy resets its aim to
		/// (0,0), asks for Neutral and starts the subclass attack. While the state reports
		/// IsNeutralState, FixedUpdate skips the owner's input. Only the owning human starts the
		/// button cooldown.
		/// </summary>
		[PunRPC]
		public void PunRPCCall_BasePlayer_SpecialAttack (Vector2 aimPosValue) {
			_attackController.SpecialAttack();
			_aimController.OnSyncUpdate(0, 0);

			_currState.RPC_Neutral();
			ActivateSpecialAttack(aimPosValue);

			if (photonView != null && photonView.isMine && !IsBotObject) {
				SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.SpecialAttackBtn.ActivateCoolDown(Settings.PLAYER_SpecialAttack_Cooldown);
			}
		}

		/// <summary>
		/// Undoes SpecialAttack: ends it on the attack controller, asks for Fly and lets the
		/// subclass clean up.
		/// </summary>
		[PunRPC]
		public void PunRPCCall_BasePlayer_SpecialAttack_End () {
			_attackController.SpecialAttackEnd();
			_currState.RPC_Fly();

			RPC_DeactivateSpecialAttack();
		}

		/// <summary>
		/// Stores the owner's velocity and a position pushed from pos along vel by an amount that
		/// grows with the message age. With a zero velocity the prediction equals pos whatever the
		/// delay.
		/// </summary>
		[PunRPC]
		public void PunRPCCall_BasePlayer_SyncMove (Vector2 pos, Vector2 vel, double time) {
			_rpc_vel = vel;

			//Time to propigate this message from sender to receiver
			float timePassed = (float)(PhotonNetwork.time - time);

			_rpc_predictedPos = pos + _rpc_vel * (Time.fixedDeltaTime * timePassed);

			_rpc_updateVel = true;
		}

		/// <summary>
		/// Sets the position directly with no prediction; sent after CallingForInit.
		/// </summary>
		[PunRPC]
		public void PunRPCCall_BasePlayer_SyncPos (Vector2 pos) {
			RigBody2D.position = pos;
		}

		[PunRPC]
		public void PunRPCCall_BasePlayer_SyncArmorHealth (float armor, float health) {
			Armor = armor;
			Health = health;
			ViewPlayerData.UpdateLifeValue(Armor, Health);
		}

		#endregion

		/// <summary>
		/// Lets state code set or clear the pending-sample flag.
		/// </summary>
		internal protected bool SetRPC_UpdateVel { set { _rpc_updateVel = value; } }

		/// <summary>
		/// Only the owner sends, and nothing is sent while the state is Death.
		/// </summary>
		protected internal void RPC_SyncRigBody2D () {
			if (PhotonNetwork.connected && photonView != null && photonView.isMine &&
				!(_currState is Death)) {
				photonView.RPC("PunRPCCall_BasePlayer_SyncMove",
												PhotonTargets.Others,
												RigBody2D.position,
												RigBody2D.velocity,
												PhotonNetwork.time);
			}
		}

		/// <summary>
		/// The owner resets the HUD reload button by simulating a press and its end. Every copy
		/// then hands the killer and the killer's weapon details to the current state.
		/// </summary>
		protected internal override void OnWipe () {
			if (photonView != null && photonView.isMine) {
				SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.SimulateReloadBtnPress();
				SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.OnReloadEnd();
			}

			_currState.RPC_Wipe(MyKiller, MyKillerWeaponSkinType, MyKillerWeaponRarType, MyKillerWeaponLevel);
		}

		protected internal override void OnDirectBotWipe () {
			// Only raises an event carrying MyPhotonID; listeners do the work.
			DispatchEvent(new ERespond(DispatchedType.Bot_OnDirectWipe, MyPhotonID));
		}

		protected internal override void OnDirectWipe () {
			if (photonView != null && photonView.isMine) {
				SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.SimulateReloadBtnPress();
				SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.OnReloadEnd();
			}
		}

		/// <summary>
		/// Filters run in order. A dead or undestructible warrior ignores everything, ground and
		/// ambient objects are ignored, death objects explode the warrior, special objects raise an
		/// event, and gold is collected. Only what remains counts as damage.
		/// </summary>
		protected internal override void OnHit (ATypedObject obj) {
			if (_currState is Death) {
				return;
			}

			if (Undestructible) {
				return;
			}

			if (obj != null) {
				if (obj.FamilyID == Settings.FamilyID_Ground ||
					obj.FamilyID == Settings.FamilyID_AmbientObject) {
					return;
				}
			}

			if (obj != null && obj.FamilyID == Settings.FamilyID_DeathObject) {
				DirectExplodeMe();
				return;
			}

			if (obj != null && obj.FamilyID == Settings.FamilyID_SpecialObject) {
				DispatchEvent(new ERespond(DispatchedType.MyWarrior_OnTouchSpecialObject, obj));
				return;
			}

			if (obj != null && obj.FamilyID == Settings.FamilyID_GoldObject) {
				var goldObj = obj as GoldObject;

				if (goldObj != null) {
					goldObj.TakeIt();
				}
				return;
			}

			ViewPlayerData.UpdateLifeValue(Armor, Health);

			//Bool statement
			var isOneSingleGameMode = SingletonPhotonPunBehaviour<LevelManager>.Instance.IsSingleModeGameMode;

			// The owner's own multiplayer view skips this branch, so it never applies hits it
			// detects itself. Only ADynamicObject hitters count. Ammo supplies the weapon skin,
			// rarity, level and critical flag; other objects use None and level 1.
			if ((photonView != null && !photonView.isMine) || (IsBotObject || isOneSingleGameMode)) //For situation when other ppl hit somebody
			{
				var objBeHit = obj is ADynamicObject ? (ADynamicObject)obj : null;
				var objAmmoBeHit = obj is ABaseAmmo ? (ABaseAmmo)obj : null;
				var objWeapSkinType = objAmmoBeHit == null ? WeaponSkinsType.None : objAmmoBeHit.WeaponSkinTypeBelong;
				var objWeapRarity = objAmmoBeHit == null ? WeaponRariryType.None : objAmmoBeHit.WeaponRarTypeBelong;
				var objWeapLevel = objAmmoBeHit == null ? 1 : objAmmoBeHit.WeaponLevelBelong;
				_currentHitIscritical = false;

				if (objBeHit != null) {
					var objAmmo = objBeHit as ABaseAmmo;

					if (objAmmo != null)
						_currentHitIscritical = objAmmo.IsCritical;

					if (IsBotObject || isOneSingleGameMode) {
						PunRPCCall_BasePlayer_OnHit(objBeHit.MyPhotonID, objBeHit.HitForce, objWeapSkinType, objWeapRarity, objWeapLevel);
					}
					else {
						photonView.RPC("PunRPCCall_BasePlayer_OnHit", PhotonTargets.Others,
								objBeHit.MyPhotonID, objBeHit.HitForce, objWeapSkinType, objWeapRarity, objWeapLevel);
					}
				}
			}
		}

		protected override void Start() {
			base.Start();

			// Only the owner replies, through PunRPCCall_BasePlayer_CallingForInit.
			if (!FLAG_initDone) {
				photonView.RPC("PunRPCCall_BasePlayer_CallingForInit", PhotonTargets.Others);
			}

		}

		/// <summary>
		/// Does nothing while disconnected. A copy applies at most one received sample per step and
		/// stops there. The owner and bots then handle movement (zero input while the move stick is
		/// up), facing from the aim stick, firing, facing from the move stick when not aiming, and
		/// for humans aim sync.
		/// </summary>
		protected override void FixedUpdate () {
			if (!PhotonNetwork.connected) {
				return;
			}

			base.FixedUpdate();

			//(Shoot BOT) || (Other warriros)
			if (photonView != null && !photonView.isMine) {
				if (_rpc_updateVel) {
					_rpc_updateVel = false;
					RigBody2D.MovePosition(_rpc_predictedPos);
					RigBody2D.velocity = _rpc_vel;
				}

				return;
			}
			

			//MyWarrior
			if (_currState != null && _currState.IsNeutralState)
				return;

			if (_currState != null) {
				if (_moveJoystickIsPressed) {
					_currState.OnFixedUpdate(LeftJoystick.Value.x, LeftJoystick.Value.y);
				}
				else {
					_currState.OnFixedUpdate(0, 0);
				}
			}

			if (_jetPack != null) {
				if (_moveJoystickIsPressed) {
					_jetPack.PreformUpdate(LeftJoystick.Value.x, LeftJoystick.Value.y);
				}
				else {
					_jetPack.PreformUpdate(0, 0);
				}
			}

			//Aiming
			if (RightJoystick.Value.x < -.0f && Direction == MovingDirection.Right) {
				TurnAround();
			}

			if (RightJoystick.Value.x > .0f && Direction == MovingDirection.Left) {
				TurnAround();
			}
		

			//Combined with //Aiming
			if (_aimJoystickIsPressed) {
				if (_attackController != null) {
					_attackController.Fire(RightJoystick.Value, _familyId);
					_FLAG_fireTriggerOn = true;
				}
			}
			else {
				if (_attackController != null && _FLAG_fireTriggerOn) {
					_attackController.CancelFire(_aimController.AimingPosValue, _familyId);
					_FLAG_fireTriggerOn = false;
				}

				//Free turning Direction staff
				if (_moveJoystickIsPressed) {
					if (LeftJoystick.Value.x < -.0f && Direction == MovingDirection.Right) {
						TurnAround();
					}
				}

				if (_moveJoystickIsPressed) {
					if (LeftJoystick.Value.x > .0f && Direction == MovingDirection.Left) {
						TurnAround();
					}
				}
			}

			// Bots do not stream aim.
			if (IsBotObject) {
				return;
			}

			//Sync aim value
			var manualAimSync = Vector2.zero;
			var aimCond = _aimJoystickIsPressed && _aimController != null &&
					_aimController.OnSyncUpdate(RightJoystick.Value.x, RightJoystick.Value.y, _aimJoystickIsPressed);
					
						//Synchronize Manual aiming Stamp Right joystic
			if (aimCond || !_aimJoystickIsPressed) {
				if (!SingletonPhotonPunBehaviour<LevelManager>.Instance.IsSingleModeGameMode && photonView != null) {
					photonView.RPC("PunRPCCall_BasePlayer_AimSync", PhotonTargets.Others,
						manualAimSync != Vector2.zero ? manualAimSync.x : RightJoystick.Value.x,
						manualAimSync != Vector2.zero ? manualAimSync.y : RightJoystick.Value.y);
				}
			}

			//Cancel attack when release single mode weapon,
			// then back to the position it was before
			if (SingletonPhotonPunBehaviour<LevelManager>.Instance.IsSingleModeGameMode &&
				RightJoystick.Value != _aimController.AimingPosValue && LeftJoystick.Value != Vector2.zero) {
				_aimController.OnSyncUpdate(RightJoystick.Value.x, RightJoystick.Value.y, false);
			}
		}

		bool _FLAG_fireTriggerOn;

		protected override void Update() {
			base.Update();
		}

		float _rpc_angular = .0f;
		Vector3 _trueLoc;
		Vector3 _onUpdatePos;
		float _fraction;
		double _previousNetworkDataReceivedTime;
		double _lastNetworkDataReceivedTime;

		/// <summary>
		/// Copies unregister from the game; the Exist check skips this once LevelManager is gone.
		/// </summary>
		protected override void OnDestroy () {
			base.OnDestroy();
			if (photonView != null && !photonView.isMine) {
				if (SingletonPhotonPunBehaviour<LevelManager>.Exist) {
					SingletonPhotonPunBehaviour<LevelManager>.Instance.Game.RemoveRpcPlayer(this);
				}
			}
		}

		protected override void OnEnable() {
			base.OnEnable();
			// Only the owner listens to the attack HUD and the joystick stream. OnDisable removes
			// these listeners and the jetpack button listener added in Initialize.
			if (photonView != null && photonView.isMine) {
				SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.AddEventListener(OnEventHandler);
				GameStream<JoystickState>.AddEventListener(JoystickState.STATE_DOWN, OnStreamEvent);
				GameStream<JoystickState>.AddEventListener(JoystickState.STATE_UP, OnStreamEvent);
			}
		}

		/// <summary>
		/// InitializeAsBot also calls this directly while the view is still ours.
		/// </summary>
		protected override void OnDisable () {
			base.OnDisable();
			if (photonView != null && photonView.isMine) {
				if (SingletonPhotonPunBehaviour<LevelManager>.Exist) {
					SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.RemoveEventListener(OnEventHandler);
				}
				var jetPackBtn = FindObjectOfType<UIJetPackBtn>();
				if (jetPackBtn != null) jetPackBtn.RemoveEventListener(OnEventHandler);
				GameStream<JoystickState>.RemoveEventListener(JoystickState.STATE_DOWN, OnStreamEvent);
				GameStream<JoystickState>.RemoveEventListener(JoystickState.STATE_UP, OnStreamEvent);
			}
		}

		protected override void OnDrawGizmos () {
			base.OnDrawGizmos();
			if (_currState != null) {
				_currState.Editor_OnDrawGizmos();
			}
		}
		#region DISPATCH_LISTENERS
		/// <summary>
		/// Melee press shows the map camera object and release hides it. Special release sends the
		/// attack to all clients, aimed at the move stick or, if the stick is centered, at the
		/// current aim position. Jetpack ON wakes the jetpack and OFF puts it to sleep.
		/// </summary>
		void OnEventHandler(object sender,ERespond e) {
			switch ((DispatchedType)e.EnumType) {
				case DispatchedType.UI_AttackCtrl_MeleeAttack_Pressed:
					if (IsBotObject) {
						return;
					}

					SingletonPhotonPunBehaviour<LevelManager>.Instance.CameraViewMapObj.SetActive(true);
				break;
				case DispatchedType.UI_AttackCtrl_MeleeAttack_Released:
					if (IsBotObject) {
						return;
					}

					SingletonPhotonPunBehaviour<LevelManager>.Instance.CameraViewMapObj.SetActive(false);
				break;
				case DispatchedType.UI_AttackCtrl_SpecialAttack_Pressed:
					break;
				case DispatchedType.UI_AttackCtrl_SpecialAttack_Released:
					if (IsBotObject) {
						return;
					}

					photonView.RPC("PunRPCCall_BasePlayer_SpecialAttack", PhotonTargets.All,
						LeftJoystick.Value == Vector2.zero ? _aimController.AimingPosValue : LeftJoystick.Value);
				break;
				// MethOut must be an Action<object>, or the cast throws; it receives the result of
				// ReloadWeapon.
				case DispatchedType.UI_AttackCtrl_Reload:
					((System.Action<object>)e.MethOut)(_attackController.ReloadWeapon());
				break;
				case DispatchedType.UI_JetPackActivator_ON:
					//Jet Pack
					if (_jetPack != null) {
						_jetPack.DirectWakeUp();
						break;
					}
				break;
				case DispatchedType.UI_JetPackActivator_OFF:
					//Jet Pack
					if (_jetPack != null) {
						_jetPack.DirectSleep();
						break;
					}
				break;
			}
		}

		/// <summary>
		/// Parameters must be an object[] whose first item is a JoystickControllerType. A press
		/// sets the matching flag and a release clears it; other controller types change nothing.
		/// </summary>
		void OnStreamEvent(BaseEvent e) {
			var data = (Pack)((StreamEvent)e).Data;
			switch ((JoystickState)e.Type) {
				case JoystickState.STATE_DOWN:
					if (!IsBotObject) {
						if ((JoystickControllerType)((object[])data.Parameters)[0] == JoystickControllerType.AIM)
							_aimJoystickIsPressed = true;

						if ((JoystickControllerType)((object[])data.Parameters)[0] == JoystickControllerType.MOVE) {
							_moveJoystickIsPressed = true;
						}
					}

					break;
				case JoystickState.STATE_UP:
					if (!IsBotObject) {
						if ((JoystickControllerType)((object[])data.Parameters)[0] == JoystickControllerType.AIM)
							_aimJoystickIsPressed = false;

						if ((JoystickControllerType)((object[])data.Parameters)[0] == JoystickControllerType.MOVE) {
							_moveJoystickIsPressed = false;
						}
					}

					break;
			}
		}
		#endregion

		/// <summary>
		/// Empty hooks that subclasses may override.
		/// </summary>
		protected virtual void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		}

		public virtual void OnNewRPCWarrior (ABasePlayer warrior) {
		}
		#region STATE_OBJECT
		/// <summary>
		/// Through these explicit members the state machine reads and swaps the current and
		/// previous states; CurrentState_AUX exposes the current state read-only.
		/// </summary>
		IBaseBehaviour IStateObject<IBaseBehaviour>.CurrentState {
			get {
				return _currState;
			}
			set {
				_currState = value;
			}
		}

		IBaseBehaviour IStateObject<IBaseBehaviour>.PreviousState {
			get {
				return _prevState;
			}
			set {
				_prevState = value;
			}
		}

		IBaseBehaviour _currState;
		IBaseBehaviour _prevState;
		public IBaseBehaviour CurrentState_AUX { get { return _currState; } }
		#endregion
	}
}
