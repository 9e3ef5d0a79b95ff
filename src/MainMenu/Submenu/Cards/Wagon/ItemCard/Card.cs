/*
 * A single weapon or armor card in the wagon UI, run by its own state machine. InitWeaponCard or
 * InitArmorCard stores the card data behind a Ref and sets the kind and ownership flags. It then
 * builds the Builder, Idle, Pressed and ReadyForReplace states and enters Builder. After that,
 * clicks, info messages from the parent composite and per-frame updates go to whichever state is
 * current. The states reach the serialized UI parts through the protected internal properties
 * below.
 */
using UnityEngine;
using UnityEngine.UI;
using Database;
using Database.Utils;
using Database.PlayerData;
using eSavca.Utils.Singletons;
using eSavca.Reference;
using eSavca.Utils;
using eSavca.Observer;
using Factory;
using MainMenu.Submenu.Cards.Wagon.OtherComponents;
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.ItemCard.States;

namespace MainMenu.Submenu.Cards.Wagon.ItemCard
{
    public class Card : AElementalObj, eSavca.StateMachine.IStateObject<IBase_Card>
    {
        [SerializeField] GameObject _allAditionalComponents;
        [SerializeField] Image _highLight;
        [SerializeField] UIImageIntroducer _highLightLong;
        [SerializeField] Button _cardBtn;
        [SerializeField] UICardRarityManager _cardRarManager;
        [SerializeField] Image _weaponImageContainer;
        [SerializeField] Text _levelTypeText;
        [SerializeField] Image _progressStrip_blue;
        [SerializeField] Image _progressStrip_green;
        [SerializeField] GameObject _readyForUpgrade;
        [SerializeField] GameObject _notReadyForUpgrade;
        [SerializeField] Text _progress_textField;
        [SerializeField] UIImproveButton _button_upgrade;
        [SerializeField] UISimpleButtonWithTitle _button_information;
        [SerializeField] UISimpleButtonWithTitle _button_use;
        [SerializeField] UISimpleButtonWithTitle _button_switch;
        /// <summary>
        /// Two sets of UI objects, one for owned and one for not-owned cards, handed to the states
        /// through AllComponentsForMyOwn and AllComponentsForNotOwn.
        /// </summary>
        [SerializeField] GameObject[] _allComponents_forMyOwn;
        [SerializeField] GameObject[] _allComponents_forNotOwn;
        [SerializeField] Text _notOwn_titleCard;
        [SerializeField] Text _notOwn_foundDescr;

        /// <summary>
        /// InitWeaponCard sets only the weapon Ref and InitArmorCard only the armor Ref;
        /// FLAG_IsWeaponCard tells which one the latest init used.
        /// </summary>
        private Ref<UserCard_WEAPONS> _weaponcardData;
        private Ref<UserCard_ARMORS> _armorCardData;
        private bool _flag_WeaponCard = false;
        /// <summary>
        /// True by default; a card built with own = false ignores clicks in OnClick.
        /// </summary>
        private bool _flag_ownCard = true;

        private IBase_Card _currState;
        private IBase_Card _prevState;

        protected internal GameObject AditionalComponents { get { return _allAditionalComponents; } }       
        protected internal Image HighLight { get { return _highLight; } }
        protected internal UIImageIntroducer HighLightLong { get { return _highLightLong; } }
        protected internal Button CardBtn { get { return _cardBtn; } }
        protected internal UICardRarityManager CardRarManager { get { return _cardRarManager; } }
        protected internal Image WeaponImgContainer { get { return _weaponImageContainer; } }
        protected internal Text LevelTypeTxt { get { return _levelTypeText; } }
        protected internal Image ProgressStrip_Blue { get { return _progressStrip_blue; } }
        protected internal Image ProgressStrip_Green { get { return _progressStrip_green; } }
        protected internal GameObject ReadyForUpgrade { get { return _readyForUpgrade; } }
        protected internal GameObject NotReadyForUpgrade { get { return _notReadyForUpgrade; } }
        protected internal Text ProgressTxt { get { return _progress_textField; } }
        protected internal UIImproveButton BtnUpgrade { get { return _button_upgrade; } }
        protected internal UISimpleButtonWithTitle BtnInfo { get { return _button_information; } }
        protected internal UISimpleButtonWithTitle BtnUse { get { return _button_use; } }
        protected internal UISimpleButtonWithTitle BtnSwitch { get { return _button_switch; } }
        protected internal GameObject[] AllComponentsForMyOwn { get { return _allComponents_forMyOwn; } }
        protected internal GameObject[] AllComponentsForNotOwn { get { return _allComponents_forNotOwn; } }
        protected internal Text NotOwn_titleCard { get { return _notOwn_titleCard; } }
        protected internal Text NotOwn_foundDescr { get { return _notOwn_foundDescr; } }
        protected internal Ref<UserCard_WEAPONS> WeaponCardData { get { return _weaponcardData; } }
        protected internal Ref<UserCard_ARMORS> ArmorCardData { get { return _armorCardData; } }
        protected internal bool CardFLAG_readyToImprove { get; set; }
        protected internal bool FLAG_IsWeaponCard { get { return _flag_WeaponCard; } }
        protected internal bool FLAG_OwnCard { get { return _flag_ownCard; } }
        /// <summary>
        /// For armor cards from the armor deck, this is the index into the user's armor list for
        /// owned cards, or the position in the database armor list for unowned ones.
        /// </summary>
        public int IndexUserData { get; set; }
        public IBase_Card CurrentState { get { return _currState; } set { _currState = value; } }
        public IBase_Card PreviousState { get { return _prevState; } set { _prevState = value; } }

        /// <summary>
        /// Initializes the card with the WeaponCard data 
        /// </summary>
        /// <param name="cardData">Weapon card data</param>
        /// <param name="cardIndex">User card index</param>
        public void InitWeaponCard(Ref<UserCard_WEAPONS> cardData, int cardIndex, bool own = true)
        {
            _weaponcardData = cardData;
            _flag_WeaponCard = true;
            _flag_ownCard = own;
            // Data and flags must be set before Init, since Init enables the Builder state at
            // once.
            Init(cardIndex);
        }
        /// <summary>
        /// Initializes the card with the ArmorCard data 
        /// </summary>
        /// <param name="cardData">Armor card data</param>
        /// <param name="cardIndex">User card index</param>
        public void InitArmorCard(Ref<UserCard_ARMORS> cardData, int cardIndex, bool own = true)
        {
            _armorCardData = cardData;
            _flag_WeaponCard = false;
            _flag_ownCard = own;
            Init(cardIndex);
        }

        private void Init(int cardIndex)
        {
            IndexUserData = cardIndex;

            Builder builderState = new Builder(this);
            Idle idleState = new Idle(this);
            Pressed pressedState = new Pressed(this);
            ReadyForReplace replaceState = new ReadyForReplace(this);

            // Transitions: Builder goes only to Idle; Idle to Pressed, ReadyForReplace or back to
            // Builder; Pressed to Idle or Builder; ReadyForReplace only back to Idle.
            builderState.AvailableStates = new ABase_Card[] { idleState };
            idleState.AvailableStates = new ABase_Card[] { pressedState, replaceState, builderState };
            pressedState.AvailableStates = new ABase_Card[] { idleState, builderState };
            replaceState.AvailableStates = new ABase_Card[] { idleState };

            // Each call replaces the whole state set and starts again in Builder, so initializing
            // a card again rebuilds it.
            _currState = builderState;
            _currState.Enable();
        }

        public void OnClick()
        {
            // A press reaches the current state only once Init has run, and only for an owned
            // card.
            if (_currState != null)
            {
                if (_flag_ownCard)
                {
                    _currState.OnCardPress();
                }
            }
        }

        /// <summary>
        /// Cards ignore the focus changes broadcast by the composite.
        /// </summary>
        public override void FocusOn()
        {
        }

        public override void FocusOff()
        {
        }

        public override void TellInfo(WagonItemEventTypes infoType, Pack pack, AElementalObj ignoreItem)
        {
            switch (infoType)
            {
                // UnSelect and ReplaceStateOn are ignored before Init has set a state.
                case WagonItemEventTypes.UnSelect: if (_currState != null) _currState.DoUnpress(); break;
                case WagonItemEventTypes.ReplaceStateOn: if (_currState != null) _currState.DoReadySwitch(); break;
                case WagonItemEventTypes.Refresh:
                    {
                        // For Refresh, Parameters is [card Ref, isWeapon]. A weapon card ignores
                        // armor refreshes and the other way round, and only a card whose own Ref
                        // equals the packed one under == refreshes. For example, a pack of
                        // [armorRef, false] reaches only the armor card holding armorRef.
                        bool type = (bool)((object[])pack.Parameters)[1];
                        if (FLAG_IsWeaponCard == type)
                        {
                            if (FLAG_IsWeaponCard)
                            {
                                Ref<UserCard_WEAPONS> cardData = (Ref<UserCard_WEAPONS>)((object[])pack.Parameters)[0];
                                if (cardData == _weaponcardData)
                                    _currState.DoRefresh();
                            }
                            else
                            {
                                Ref<UserCard_ARMORS> cardData = (Ref<UserCard_ARMORS>)((object[])pack.Parameters)[0];
                                if (cardData == _armorCardData)
                                    _currState.DoRefresh();
                            }
                        }
                    }
                    break;
            }
        }

        protected override void Update()
        {
            base.Update();

            // Runs the current state's per-frame step once Init has set one.
            if (_currState != null) _currState.OnFrameUpdate();
        }
    }
}
