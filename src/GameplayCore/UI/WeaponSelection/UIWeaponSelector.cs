/*
 * Singleton weapon selector panel driven by a six-state machine: Idle, FillWithData, BringStage,
 * OpenMask, OnStageReady and FadeOut. PopulateData and Hide only forward a build or close request
 * to the current state, and each state decides whether to react. An open or close therefore runs
 * as a chain of tweens whose completions move on to the next state. The serialized prefab,
 * container, border and mask are exposed to the states through the protected internal properties.
 */
using UnityEngine;
using UnityEngine.UI;
using eSavca.Utils.Singletons;
using eSavca.StateMachine;

using GameplayCore.UI.WeaponSelection.States;

namespace GameplayCore.UI.WeaponSelection
{
    public class UIWeaponSelector : SingletonMonoBehaviour<UIWeaponSelector>, IStateObject<IBase_UIWeaponSelector>
    {
        [SerializeField]
        private UIWeaponItem _weaponItemPref;

        [SerializeField]
        private Transform _panelGroup;

        [SerializeField]
        private RectTransform _bottomBorder;

        [SerializeField]
        private Image _maskImage;

        protected internal UIWeaponItem  WeaponItemPref
        {
            get
            {
                return _weaponItemPref;
            }
        }

        protected internal Transform PanelGroup
        {
            get
            {
                return _panelGroup;
            }
        }

        protected internal RectTransform BottomBorder
        {
            get
            {
                return _bottomBorder;
            }
        }

        protected internal Image MaskImage
        {
            get
            {
                return _maskImage;
            }
        }

        /// <summary>
        /// Set to Idle in Start and null until then, so PopulateData and Hide do nothing before
        /// Start runs.
        /// </summary>
        private IBase_UIWeaponSelector _currState;
        public IBase_UIWeaponSelector CurrentState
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

        private IBase_UIWeaponSelector _prevState;
        public IBase_UIWeaponSelector PreviousState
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

        void Start()
        {
            // Every state is constructed before Idle is enabled, so each constructor records the
            // selector's and the border's positions before anything moves.
            var idle = new Idle(this);
            var fillWithData = new FillWithData(this);
            var bringStage = new BringStage(this);
            var openMask = new OpenMask(this);
            var onStageReady = new OnStageReady(this);
            var fadeOut = new FadeOut(this);

            // Each array lists the states wired as successors. Opening runs Idle, FillWithData,
            // BringStage, OpenMask, OnStageReady; FadeOut can follow BringStage, OpenMask or
            // OnStageReady and always returns to Idle.
            idle.AvailableStates = new ABase_UIWeaponSelector[] { fillWithData };
            fillWithData.AvailableStates = new ABase_UIWeaponSelector[] { bringStage };
            bringStage.AvailableStates = new ABase_UIWeaponSelector[] { openMask, fadeOut };
            openMask.AvailableStates = new ABase_UIWeaponSelector[] { onStageReady, fadeOut };
            onStageReady.AvailableStates = new ABase_UIWeaponSelector[] { fadeOut };
            fadeOut.AvailableStates = new ABase_UIWeaponSelector[] { idle };

            _currState = idle;
            _currState.Enable();
        }

        public void PopulateData()
        {
            if(_currState != null)
            {
                _currState.OnCall_BuildAndBring();
            }
        }

        public void Hide()
        {
            if(_currState != null)
            {
                _currState.OnCall_CloseWindow();
            }
        }
    }
}
