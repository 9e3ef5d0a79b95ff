/*
 * Card shown in the chest-opening scene, run by a four-state machine (Idle, Builder,
 * AnimatedBringOn, EndAnimation) that Init wires into a cycle in that order. The Build methods
 * forward armor, weapon or gold requests, each with a quantity and a shared Ref<int> counter, to
 * the current state's matching DoBuild overload. States that don't override that overload ignore
 * the request. Serialized renderers, text fields, effects and the tap controller are exposed to
 * the states through protected internal properties.
 */
using eSavca.Observer;
using eSavca.Observer.Unity;
using eSavca.StateMachine;
using eSavca.EventSystem.Streams;
using eSavca.Reference;

using UnityEngine;
using UnityEngine.SceneManagement;

using GiveCardChestScene.CardManager.States;
using GiveCardChestScene.TapManager;

namespace GiveCardChestScene.CardManager
{
    public class CardController : EMonoBehaviour, IStateObject<IBase_card>
    {
        /// <summary>
        /// Rarity entries set in the inspector, each pairing a WeaponRariryType with a GameObject
        /// (see CardTypeStruct).
        /// </summary>
        [SerializeField]
        private CardTypeStruct[] _rarityImages;

        [SerializeField]
        private SpriteRenderer[] _raritySpritesToColor;
        [SerializeField]
        private GameObject _goldSpriteGO;

        [SerializeField]
        private SpriteRenderer _sprite_armor;

        [SerializeField]
        private SpriteRenderer _sprite_gun;

        [SerializeField]
        private TextMesh _tField_title;
        
        [SerializeField]
        private TextMesh _tField_quantity;

        [SerializeField]
        private TextMesh _tField_gold_quantity;

        [SerializeField]
        private ParticleSystem _effectFullChest;

        /// <summary>
        /// Init switches this object off every time it runs.
        /// </summary>
        [SerializeField]
        private GameObject _darkScreenOfLoading;

        /// <summary>
        /// Set by Init. AnimatedBringOn subscribes to it for taps, so it must be assigned before
        /// that state runs.
        /// </summary>
        private TapBtnController _tapCtrl;

        #region Properties

        /// <summary>
        /// Read-only accessors that let the state classes, which live in another namespace, reach
        /// the serialized references.
        /// </summary>
        protected internal CardTypeStruct[] RarityImages
        {
            get
            {
                return _rarityImages;
            }
        }

        protected internal SpriteRenderer[] RaritySpritesToColor
        {
            get
            {
                return _raritySpritesToColor;
            }
        }

        protected internal GameObject GoldSpriteGO
        {
            get
            {
                return _goldSpriteGO;
            }
        }

        protected internal SpriteRenderer Sprite_armor
        {
            get
            {
                return _sprite_armor;
            }
        }

        protected internal SpriteRenderer Sprite_gun
        {
            get
            {
                return _sprite_gun;
            }
        }

        protected internal TextMesh TField_title
        {
            get
            {
                return _tField_title;
            }
        }

        protected internal TextMesh TField_quantity
        {
            get
            {
                return _tField_quantity;
            }
        }

        protected internal TextMesh TField_gold_quantity
        {
            get
            {
                return _tField_gold_quantity;
            }
        }

        protected internal ParticleSystem EffectFullChest
        {
            get
            {
                return _effectFullChest;
            }
        }

        protected internal GameObject DarkScreenLoading
        {
            get
            {
                return _darkScreenOfLoading;
            }
        }

        #endregion

        #region State realisation
        /// <summary>
        /// Null until Init runs, so every Build call does nothing before then.
        /// </summary>
        private IBase_card _currState;
        public IBase_card CurrentState
        {
            get
            {
                return _currState;
            }

            set
            {
                _currState = value;
            }
        }

        private IBase_card _prevState;
        public IBase_card PreviousState
        {
            get
            {
                return _prevState;
            }

            set
            {
                _prevState = value;
            }
        }
        #endregion

        /// <summary>
        /// Serializable so the rarity-to-GameObject pairs can be edited in the Unity inspector.
        /// </summary>
        [System.Serializable]
        protected internal struct CardTypeStruct
        {
            public WeaponRariryType RarType;
            public GameObject ImgGO;
        }

        protected internal TapBtnController TapCtrl
        {
            get
            {
                return _tapCtrl;
            }
        }

        /// <summary>
        /// Must be called before any Build method. Each call creates new state objects and restarts
        /// at Idle, so a second call replaces the whole machine.
        /// </summary>
        public void Init(TapBtnController tapCtrl)
        {
            _tapCtrl = tapCtrl;

            _darkScreenOfLoading.SetActive(false);

            var idle = new Idle(this);
            var builder = new Builder(this);
            var animOn = new AnimatedBringOn(this);
            var endAnimation = new EndAnimation(this);

            idle.AvailableStates = new ABase_card[] { builder };
            builder.AvailableStates = new ABase_card[] { animOn };
            animOn.AvailableStates = new ABase_card[] { endAnimation };
            endAnimation.AvailableStates = new ABase_card[] { idle };

            _currState = idle;
            // Idle is entered by calling Enable directly, and PreviousState is not set here.
            _currState.Enable();
        }

        /// <summary>
        /// commsLeft is a shared counter passed on unchanged; AnimatedBringOn reads its Value to
        /// tell whether more cards follow.
        /// </summary>
        public void BuildArmorCard(DragonArmorType armorType, int quantity, bool isNewCard, Ref<int> commsLeft)
        {
            if (_currState != null)
            {
                _currState.DoBuild(armorType, quantity, isNewCard, commsLeft);
            }
        }

        public void BuildWeaponCard(WeaponType weaponType, WeaponRariryType rarType, int quantity, bool isNewCard, Ref<int> commsLeft)
        {
            if (_currState != null)
            {
                _currState.DoBuild(weaponType, rarType, quantity, isNewCard, commsLeft);
            }
        }

        /// <summary>
        /// Gold cards carry only a quantity, matching the two-argument DoBuild overload.
        /// </summary>
        public void BuildGoldCard(int quantity, Ref<int> commsLeft)
        {
            if (_currState != null)
            {
                _currState.DoBuild(quantity, commsLeft);
            }
        }
    }
}
