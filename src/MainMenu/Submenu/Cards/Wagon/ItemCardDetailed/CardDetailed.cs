/*
 * Detailed view of one weapon or armor card, opened as a child of a wagon. A caller runs
 * InitWeaponCard or InitArmorCard, which store the card reference and kind and give the slot
 * selector a swap action. Init then builds a small state machine: Builder or BuilderArmor, each
 * leading to a shared Idle that can lead back to either. The serialized fields reach those states
 * through protected internal accessors, and the close button asks the parent to remove this view.
 */
using Database.PlayerData;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using eSavca.Reference;
using eSavca.StateMachine;
using eSavca.Utils;
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components;
using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.States;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed
{
    public class CardDetailed : AElementalObj, IStateObject<IBase_CardDetailed>
    {
        #region Serialized fields
        /// <summary>
        /// Button include close, shade and other actions
        /// </summary> 
        [SerializeField] Button _closeBtn;

        /// <summary>
        /// Slot selector; each Init method calls the overload that fits the card kind, passing the
        /// swap action to run when a slot is chosen.
        /// </summary>
        [SerializeField] Components.SelectorChecker.ACheckerObj _selector;

        [Header("Weapon")]
        /// <summary>
        /// Card image field 
        /// </summary>
        [SerializeField] Image _cardImg;

        /// <summary>
        /// Field with card type name
        /// </summary>
        [SerializeField] Text _weaponTypeName;
        /// <summary>
        /// Field with card skin name
        /// </summary>
        [SerializeField] Text _weaponSkinName;

        /// <summary>
        /// Field with weapon level
        /// </summary>
        [SerializeField] Text _weaponLevelField;

        /// <summary>
        /// Sign about weapon skin for Level
        /// </summary>
        [SerializeField] Image _skinStrip;
        /// <summary>
        /// Sign about rarity for Level
        /// </summary>
        [SerializeField] UIRarityImgManager _rarityManager;

        [Header("Progress")]
        /// <summary>
        /// Bar with current progress
        /// </summary> 
        [SerializeField] UnityEngine.UI.Image _progressStrip_blue;
        /// <summary>
        /// Bar with current progress
        /// </summary> 
        [SerializeField] UnityEngine.UI.Image _progressStrip_green;

        /// <summary>
        /// Text field with information about progress
        /// </summary>
        [SerializeField] UnityEngine.UI.Text _progress_textField;

        [Header("Benefits")]
        //WEAPON--------------
        [SerializeField] UIBuff _damageBuff;
        [SerializeField] UIBuff _speedAttack;
        [SerializeField] UIBuff _bulletsAmountBuff;
        //ARMOR--------------
        [SerializeField] UIBuff _armorbuff_firstBuff;
        [SerializeField] UIBuff _armorbuff_secondBuff;

        [Header("Upgrade")]
        /// <summary>
        /// Button for upgrade
        /// </summary>
        [SerializeField] OtherComponents.UIImproveButton _button_upgrade;

        /// <summary>
        /// Button cover for inactive upgrade
        /// </summary>
        [SerializeField] Button _button_notEnoughtResource;

        [Header("Fxes")]
        [SerializeField] GameObject _fx_levelUp;
        #endregion

        #region Private fields
        /// <summary>
        /// Only the reference matching _flag_weaponCard is set by the Init methods; the other is
        /// left as it was.
        /// </summary>
        Ref<Database.PlayerData.UserCard_WEAPONS> _cardReference;
        Ref<Database.PlayerData.UserCard_ARMORS> _cardArmorReference;
        bool _flag_weaponCard;
        #endregion

        #region Public Accesors
        /// <summary>
        /// Сard image field 
        /// </summary>
        protected internal Image CardImg { get { return _cardImg; } }

        /// <summary>
        /// Field with card type name
        /// </summary>
        protected internal Text WeaponTypeName { get { return _weaponTypeName; } }
        /// <summary>
        /// Field with card skin name
        /// </summary>
        protected internal Text WeaponSkinName { get { return _weaponSkinName; } }

        /// <summary>
        /// Field with weapon level
        /// </summary>
        protected internal Text WeaponLevelField { get { return _weaponLevelField; } }

        /// <summary>
        /// Sign about weapon skin for Level
        /// </summary>
        protected internal Image SkinStrip { get { return _skinStrip; } }
        /// <summary>
        /// Sign about rarity for Level
        /// </summary>
        protected internal UIRarityImgManager RarityManager { get { return _rarityManager; } }

        /// <summary>
        /// Bar with current progress
        /// </summary> 
        protected internal UnityEngine.UI.Image ProgressStrip_Blue { get { return _progressStrip_blue; } }
        /// <summary>
        /// Bar with current progress
        /// </summary> 
        protected internal UnityEngine.UI.Image ProgressStrip_Green { get { return _progressStrip_green; } }

        /// <summary>
        /// Text field with information about progress
        /// </summary>
        protected internal UnityEngine.UI.Text ProgressTxt { get { return _progress_textField; } }

        //WEAPON--------------
        protected internal UIBuff Buff_Dagame { get { return _damageBuff; } }
        protected internal UIBuff Buff_SpeedAttack { get { return _speedAttack; } }
        protected internal UIBuff Buff_BulletsAmount { get { return _bulletsAmountBuff; } }

        //ARMOR--------------
        protected internal UIBuff ArmorBuff_FirstBuff { get { return _armorbuff_firstBuff; } }
        protected internal UIBuff ArmorBuff_SecondBuff { get { return _armorbuff_secondBuff; } }

        protected internal OtherComponents.UIImproveButton BtnUpgrade { get { return _button_upgrade; } }
        protected internal Button BtnNotEnought { get { return _button_notEnoughtResource; } }


        protected internal GameObject FX_LevelUp { get { return _fx_levelUp; } }

        protected internal Ref<Database.PlayerData.UserCard_WEAPONS> CardWeaponReference { get { return _cardReference; } }
        protected internal Ref<Database.PlayerData.UserCard_ARMORS> CardArmorReference { get { return _cardArmorReference; } }
        #endregion

        #region Public methods

        public void InitWeaponCard(Ref<Database.PlayerData.UserCard_WEAPONS> cardData)
        {
            // Reference and flag are stored before Init, which picks the starting state by
            // FLAG_WeaponCard.
            _cardReference = cardData;
            _flag_weaponCard = true;

            var userData = ProfManager.Instance.DataGameProgress;
            // This card's position in CardWeaponSlot is handed to the selector together with the
            // swap action.
            int slotIndex = userData.CardWeaponSlot.IndexOf(cardData.Value.ID);

            // Swaps the cards at the two indexes in the player's progress, then broadcasts
            // CompositeCall_ResetAll on the global stream.
            System.Action<int, int> AddingToSelectedSlotAction = (currCardIndex, selectdIndex) =>
            {
                userData.SwitchWeaponCards(currCardIndex, selectdIndex);
                GameStream<DispatchedType>.DispatchEvent(DispatchedType.CompositeCall_ResetAll);
            };

            _selector.Init(AddingToSelectedSlotAction, slotIndex);
            Init();
        }
        public void InitArmorCard(Ref<Database.PlayerData.UserCard_ARMORS> cardData)
        {
            _cardArmorReference = cardData;
            _flag_weaponCard = false;

            var userData = ProfManager.Instance.DataGameProgress;
            int cardIndex = userData.CardArmorSlot.IndexOf(cardData.Value.ID);
            System.Action AddingToSelectedSlotAction = null;

            // A swap action exists only when the index is above 0. At 0 or below the action stays
            // null, and the armor selector then starts in Selected.
            if (cardIndex > 0)
                AddingToSelectedSlotAction = () =>
                {
                    // Swaps this card into slot 0 for WarriorType.Bull, then broadcasts ResetAll.
                    userData.SwitchArmorCards(WarriorType.Bull, 0, cardIndex);
                    GameStream<DispatchedType>.DispatchEvent(DispatchedType.CompositeCall_ResetAll);
                };

            _selector.Init(AddingToSelectedSlotAction);
            Init();
        }

        public void OnNotEnoughtResource()
        {
            // Shows localized message 127 as a global UI alert, with 2f passed as the alert's
            // second parameter.
            var msg = Localizator.LocalizationDictionary[Settings.CurrentLanguage][127];
            GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg, new Pack { Parameters = new object[] { msg, 2f } });
        }
        #endregion     
        /// <summary>
        /// Builds fresh state objects on every call; each state's AvailableStates lists the only
        /// states it may move to.
        /// </summary>
        private void Init()
        {
            #region States initialize
            var _weaponCard = new States.Builder(this);
            var _armorCard = new States.BuilderArmor(this);
            var _idleCard = new States.Idle(this);
            _weaponCard.AvailableStates = new ABase_CardDetailed[] { _idleCard };
            _armorCard.AvailableStates = new ABase_CardDetailed[] { _idleCard };
            _idleCard.AvailableStates = new ABase_CardDetailed[] { _weaponCard ,_armorCard };

            if (FLAG_WeaponCard == true)
                _currState = _weaponCard;
            else
                _currState = _armorCard;

            // Only the chosen builder is enabled here; the other builder is reachable only through
            // Idle.
            _currState.Enable();
            #endregion
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The listener is added on enable and removed on disable, so toggling the view never
            // registers CloseMe twice.
            _closeBtn.onClick.AddListener(CloseMe);
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            _closeBtn.onClick.RemoveListener(CloseMe);
        }

        void CloseMe()
        {
            // Removal is requested from the parent through RemoveMe instead of destroying the
            // object here.
            DispatchEvent(new ERespond(DispatchedType.CompositeCall_OnChildAction
                   , new Pack { Parameters = new object[] { WagonItemEventTypes.RemoveMe } }));
        }

        protected internal bool FLAG_WeaponCard { get { return _flag_weaponCard; } }


        #region StateMachine
        /// <summary>
        /// Backing fields for the IStateObject properties; Init sets _currState directly.
        /// </summary>
        IBase_CardDetailed _currState;
        IBase_CardDetailed _prevState;

        public IBase_CardDetailed CurrentState { get { return _currState; } set { _currState = value; } }

        public IBase_CardDetailed PreviousState { get { return _prevState; } set { _prevState = value; } }

        #endregion
    }
}
