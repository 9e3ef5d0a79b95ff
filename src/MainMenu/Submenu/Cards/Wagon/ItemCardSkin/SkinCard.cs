/*
 * Drives a skin card in the menu by switching between two small states. Init decides whether the
 * card shows a specific skin or the skin the player currently has set for a weapon type, then
 * starts in Builder. Builder fills the image, rarity color, localized texts and selection mark
 * from the player's progress, and then hands over to Idle. UpdateCard asks the current state to
 * rebuild; only Idle responds, by going back to Builder, so the card redraws from fresh player
 * data.
 */
using MainMenu.Submenu.Cards.Wagon.CORE;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin.States;
using MainMenu.Submenu.Cards.Wagon.OtherComponents;
using eSavca.StateMachine;
using UnityEngine;
using UnityEngine.UI;
using Database.Utils;
using Factory;
using eSavca.Reference;
using static Database.WeaponSkinsDatabase;


namespace MainMenu.Submenu.Cards.Wagon.ItemCardSkin
{
    /// <summary>
    /// Card view that exposes its editor references and server data to its states through protected
    /// internal properties, so the states write the UI while the card only stores data.
    /// </summary>
    public class SkinCard : AElementalObj, IStateObject<IBase_SkinCard>
    {
        #region EDITOR DATA
        [SerializeField]
        private Image _weaponImageContainer;
        [SerializeField]
        private UIColoringSprites _coloringManager;
        [SerializeField]
        private Text _weaponTypeText;
        [SerializeField]
        private Text _skinTypeText;
        [SerializeField]
        private Transform _selectorContainer;
        [SerializeField]
        private GameObject _selectorChecker;
        #endregion

        #region SERVER DATA
        private WeaponType _weaponType;
        private int _index;
        /// <summary>
        /// True when a concrete skin was passed to Init; false means the card stands for the weapon
        /// type and shows whatever skin is currently set for it.
        /// </summary>
        private bool _flag_STagCard;
        /// <summary>
        /// Null for weapon-type cards; only read through .Value when the flag is true.
        /// </summary>
        private SkinsStruct? _skinData;
        #endregion

        protected internal Image WeaponImgContainer { get { return _weaponImageContainer; } }
        protected internal UIColoringSprites ColoringManager { get { return _coloringManager; } }
        protected internal Text WeaponTypeTxt { get { return _weaponTypeText; } }
        protected internal Text SkinTypeTxt { get { return _skinTypeText; } }
        protected internal Transform SelectorContainer { get { return _selectorContainer; } }
        protected internal GameObject SelectorChecker { get { return _selectorChecker; } }
        protected internal WeaponType WeaponTypeCard { get { return _weaponType; } }
        public int CardIndex { get { return _index; } }
        protected internal bool Flag_STagCard { get { return _flag_STagCard; } }
        protected internal SkinsStruct? SkinData { get { return _skinData; } }

        /// <summary>
        /// The flag mirrors skinData.HasValue and is set before the private Init, because that Init
        /// enables Builder at once and Builder reads the flag.
        /// </summary>
        public void Init(WeaponType weaponType, SkinsStruct? skinData, int index)
        {
            if (!skinData.HasValue)
                _flag_STagCard = false;
            else
                _flag_STagCard = true;

            _skinData = skinData;
            Init(weaponType, index);
        }

        /// <summary>
        /// Before Init has run there is no state, so this call does nothing.
        /// </summary>
        public void UpdateCard()
        {
            if (_currState != null)
                _currState.ReBuild();
        }

        /// <summary>
        /// Creates a fresh pair of states on every call, each listing the other as its only
        /// available state, and enables Builder immediately so the card is drawn during Init.
        /// </summary>
        private void Init(WeaponType weaponType, int index)
        {
            _weaponType = weaponType;
            _index = index;

            Idle __state_idle = new Idle(this);
            Builder __state_builder = new Builder(this);

            __state_idle.AvailableStates = new ABase_SkinCard[]
            {
                __state_builder
            };
            __state_builder.AvailableStates = new ABase_SkinCard[]
            {
                __state_idle
            };

            _currState = __state_builder;

            _currState.Enable();
        }

        #region STATE MACHINE

        public IBase_SkinCard CurrentState { get { return _currState; } set { _currState = value; } }
        public IBase_SkinCard PreviousState { get { return _prevState; } set { _prevState = value; } }
        IBase_SkinCard _currState;
        IBase_SkinCard _prevState;

        #endregion
    }
}

namespace MainMenu.Submenu.Cards.Wagon.ItemCardSkin.States
{
    using Database.PlayerData;
    using static Database.GunsDatabase;
    using static Database.RaritySkinsPropsDatabase;
    using eSavca.Utils.Singletons;
    using eSavca.Reference;
    using static Database.Utils.DataUtils;

    /// <summary>
    /// Shared base for the card's states; ReBuild is a no-op unless a state overrides it, which
    /// here only Idle does.
    /// </summary>
    public abstract class ABase_SkinCard : ABaseState<SkinCard, ABase_SkinCard, IBase_SkinCard>, IBase_SkinCard
    {
        public ABase_SkinCard(SkinCard item) : base(item) { }
        public virtual void ReBuild() { }
    }

    internal class Builder : ABase_SkinCard
    {
        public Builder(SkinCard item) : base(item) { }

        public override void Disabled() { }

        public override void Enabled()
        {
            // Example: a card created with no skin for a given weapon type takes that weapon's
            // currently set skin from the player's progress and loads its sprite from the factory,
            // while a skin card uses the type and sprite stored in its own data.
            WeaponSkinsType skinType = StateOwner.Flag_STagCard ? StateOwner.SkinData.Value.SkinType : ProfManager.Instance.DataGameProgress.CurrentSettedSkins[StateOwner.WeaponTypeCard];
            Sprite weaponSprite = StateOwner.Flag_STagCard ? StateOwner.SkinData.Value.Sprite : ObjectsFactory.Instance.SPRITE_GetGun(skinType);
            StateOwner.WeaponImgContainer.sprite = weaponSprite;

            GunStruct gunData = GetWeaponData(skinType);
            // Skin data supplies the rarity for the color and the name ID for the skin label.
            SkinsStruct _skinData = StateOwner.Flag_STagCard ? StateOwner.SkinData.Value : GetWeaponSkinData(ProfManager.Instance.DataGameProgress.CurrentSettedSkins[StateOwner.WeaponTypeCard]);

            RaritySkinsStruct raritySkinProp = GetRaritySkinProp(_skinData.SkinRarity);
            StateOwner.ColoringManager.SetColor(raritySkinProp.ColorRarity);
            StateOwner.SkinTypeTxt.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][_skinData.SkinNameID];
            // Skin cards leave the weapon name empty; weapon-type cards show the localized gun
            // name.
            StateOwner.WeaponTypeTxt.text = StateOwner.Flag_STagCard ? string.Empty : Localizator.LocalizationDictionary[Settings.CurrentLanguage][gunData.GunNameID];

            // A skin card shows the checkmark only when its skin equals the one currently set for
            // its weapon type; weapon-type cards never show it.
            if (StateOwner.Flag_STagCard)
                StateOwner.SelectorChecker.SetActive(ProfManager.Instance.DataGameProgress.CurrentSettedSkins[StateOwner.WeaponTypeCard] == skinType);   // Here user settings apply.
            else
                StateOwner.SelectorChecker.SetActive(false);

            // Building finishes synchronously, so the card rests in Idle until the next
            // UpdateCard.
            GotoState<Idle>();
        }
        public override void Enabled(eSavca.Observer.Pack data) { }
    }

    internal class Idle : ABase_SkinCard
    {
        public Idle(SkinCard item) : base(item) { }

        public override void Disabled() { }
        public override void Enabled() { }
        public override void Enabled(eSavca.Observer.Pack data) { }

        /// <summary>
        /// Entering Builder again re-runs its Enabled, which redraws the whole card and returns to
        /// Idle.
        /// </summary>
        public override void ReBuild() { GotoState<Builder>(); }
    }

}
