using UnityEngine;
using ExitGames.Client.Photon;

using eSavca.StateMachine;
using GameplayCore.SpecificModels.Warrior.BullStates;
using eSavca.Reference;

using GameplayCore.BaseModels.GameObj;
using Database.PlayerData;
using eSavca.Utils.Singletons;
using Bots;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.SpecificModels.Other;

namespace GameplayCore.SpecificModels.Warrior
{
    /// <summary>
    /// Horned warrior whose special attack is a state switch between DefaultBehaviour and
    /// SpecialAttack.
    /// </summary>
    public class Bull : ABasePlayer, IStateObject<IBullState>
    {


        protected internal override sealed WarriorType PlayerWarriorType => WarriorType.Bull;

        [SerializeField]
        private ParticleSystem _specialAttackEffect;

        [SerializeField]
        private GameObject _specialAttackHeadTrigger = null;
        protected internal GameObject SpecialAttackHeadTrigger => _specialAttackHeadTrigger;

        private Collider2D _specialColl2D = null;
        public Collider2D SpecialAttackColl2D { get { return _specialColl2D; } }


        IBullState IStateObject<IBullState>.CurrentState { get { return _currState; } set { _currState = value; } }
        IBullState IStateObject<IBullState>.PreviousState { get { return _prevState; } set { _prevState = value; } }

        [SerializeField]
        private MeshRenderer[] _listMeshes_team1;
        [SerializeField]
        private GameObject[] _listGO_team2;


        private IBullState _currState;
        private IBullState _prevState;
        #region dataManagement and visual
        /// <summary>
        /// Toggles emission on every nested particle system, inactive ones included.
        /// </summary>
        protected internal void SpecialAttackEffectEmit (bool emit)
        {
            var psArray = _specialAttackEffect.GetComponentsInChildren<ParticleSystem>(true);

            foreach (var item in psArray)
            {
                var psEms = item.emission;
                psEms.enabled = emit;
            }




        }
        #endregion

        #region init and clear
        /// <summary>
        /// Special attack input goes to the current state, which decides whether to act.
        /// </summary>
        protected override sealed void ActivateSpecialAttack(Vector2 aimPosValue)
        {
            if (_currState != null)
                _currState.DoSpecialAttack(aimPosValue);
        }
        protected override sealed void RPC_DeactivateSpecialAttack()
        {
            if (_currState != null)
                _currState.ExitSpecialAttack();

        }

        protected override sealed void OnInit(System.Action specialAttackEndAction)
        {

            ABullState _state1 = new DefaultBehaviour(this);
            // SpecialAttack gets a getter/setter reference so it can create or clear the attack
            // collider stored on this warrior.
            ABullState _state2 = new SpecialAttack(this, specialAttackEndAction, photonView.isMine, new Ref<Collider2D>(() => _specialColl2D, (Collider2D val) => { _specialColl2D = val; }));


            // Each state may switch only to the other one.
            _state1.AvailableStates = new ABullState[]
            { _state2
            };
            _state2.AvailableStates = new ABullState[]
            { _state1
            };

            // Enabling the default state hides the charge effect and head trigger from the start.
            _currState = _state1;
            _currState.Enable();

            #region armorr
            // Bots take armor type and level from their Photon custom properties instead of the
            // local profile.
            if (IsBotObject)
            {
                Hashtable botData = BotManager.GetPlayerWithID(MyPhotonID).CustomProperties;

                DragonArmorType dragonArmorType = (DragonArmorType)botData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_Armor_Type]];

                DressUpArmor(Settings.DragonWarriorSlots[PlayerWarriorType],
                    Settings.DragonWarriorArmorSet[PlayerWarriorType][dragonArmorType],
                    dragonArmorType: dragonArmorType,
                    level: (int)botData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_Armor_Level]]
                );
                // Returns early so a bot never gets the local player's armor.
                return;
            }

            // Local players wear the main armor card read from Firebase data.
            DressUpArmor(Settings.DragonWarriorSlots[PlayerWarriorType],
                Settings.DragonWarriorArmorSet[PlayerWarriorType][SingletonEMonoBehaviour<FirebaseRDB>.Instance.CardArmor_MainWagon.Type],
                dragonArmorType: SingletonEMonoBehaviour<FirebaseRDB>.Instance.CardArmor_MainWagon.Type,
                level: SingletonEMonoBehaviour<FirebaseRDB>.Instance.CardArmor_MainWagon.CurrentLevel);

            #endregion
        }


        #endregion

        #region unity
        protected override void Start()
        {
            base.Start();
        }


        protected override void Update()
        {
            base.Update();
            // Null checks cover frames before OnInit has built the states.
            if (_currState != null)
                _currState.OnFrameUpdate();
        }
        protected override void FixedUpdate()
        {
            base.FixedUpdate();

            if (_currState != null)
                _currState.OnFixedUpdate(LeftJoystick, RightJoystick);
        }

        protected override void OnCollisionEnter2D(Collision2D coll)
        {
            base.OnCollisionEnter2D(coll);
            // Only the owning client runs collision logic, so hits are not handled twice across
            // the network.
            if (photonView != null && !photonView.isMine) return;

            if (_currState != null)
                OnTriggerEnter2D(coll.collider);
        }
        #endregion

        #region interaction
        protected internal override void OnExplode()
        {
        }
        protected internal override void OnExplode(int hittedByFamID)
        {
            Debug.Log("OnExplode : " + hittedByFamID);
            Debug.Log("FIX NEED HERE!!!");
        }

        protected internal override void OnHit(ATypedObject obj)
        {
            base.OnHit(obj);
            // Remote copies stop after the base hit handling.
            if (photonView != null && !photonView.isMine) return;

            BonusWeapon bonusWeapon = null;
            // The cast throws for non-pickups, leaving bonusWeapon null.
            try
            {
                bonusWeapon = (BonusWeapon)obj;
            }
            catch (System.Exception) { }
            if (bonusWeapon != null && !IsReloading())
            {
                // The pickup arms the warrior with the chosen skin of its weapon type.
                var skin = ProfManager.Instance.DataGameProgress.CurrentSettedSkins[bonusWeapon.Type];
                if (IsBotObject) InstallBotWeapon(skin, WeaponRariryType.Simply, 0);
                else InstallWeapon(skin, WeaponRariryType.Simply);
            }

            if (_currState != null)
                _currState.OnHitSomething(obj);


        }

        /// <summary>
        /// A warrior joining later must also ignore the special attack collider to avoid physical
        /// pushback.
        /// </summary>
        public override sealed void OnNewRPCWarrior(ABasePlayer warrior)
        {
            if (SpecialAttackColl2D != null)
                Physics2D.IgnoreCollision(warrior.Coll2D, SpecialAttackColl2D);
        }
        #endregion

        #region editor

        protected override void OnDrawGizmos()
        {
            base.OnDrawGizmos();
            if (_currState != null)
                _currState.Editor_OnDrawGizmos();
        }
        #endregion

    }
}
