/*
 * Colours a single UI image through a two-state machine and is reachable as a singleton. Awake
 * links a Default state and an Indicating state to each other and enables Default. Activate and
 * Deactivate forward to whichever state is current, and that state may switch.
 */
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using UnityEngine;
using UnityEngine.UI;
using Utils.States;

namespace Utils
{
    public class IndicatorImage : SingletonMonoBehaviour<IndicatorImage>, IStateObject<IBaseIndicator>
    {
        [SerializeField]
        private Image _image;

        private IBaseIndicator _currState;
        private IBaseIndicator _prevState;

        protected internal Image Img => _image;

        #region Interface IStateObject
        public IBaseIndicator CurrentState { get => _currState; set => _currState = value; }
        public IBaseIndicator PreviousState { get => _prevState; set => _prevState = value; }
        #endregion

        /// <summary>
        /// Both methods do nothing if they are called before Awake has set a current state.
        /// </summary>
        public void Activate() { if (_currState != null) _currState.Activate(); }
        public void Deactivate() { if (_currState != null) _currState.Deactivate(); }


        private void Awake()
        {
            Default defaultState = new Default(this);
            Indicating indicateState = new Indicating(this);

            defaultState.AvailableStates = new ABaseIndicatorImageState[] { indicateState };
            indicateState.AvailableStates = new ABaseIndicatorImageState[] { defaultState };
            _currState = defaultState;
            _currState.Enable();
        }
    }
}
