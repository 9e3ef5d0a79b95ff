/*
 * Unity view that holds the attack buttons, reload button, countdown image and joystick, and owns
 * the current and previous state of the attack state machine. Init builds one instance of each of
 * the five states, gives each its list of targets and enables ActiveReloadOff. Update forwards
 * every frame to the current state. OnCanReload, OnReloadEnd and SimulateReloadBtnPress forward to
 * the current state, so their effect depends on which state is active. Init must run before
 * OnReloadEnd or OnCanReload, since _currState stays null until then.
 */
using eSavca.Observer;
using eSavca.Observer.Unity;
using eSavca.StateMachine;
using CnControls;
using UnityEngine.UI;
using UnityEngine;
using eSavca.Utils.Singletons;
using Factory;

using GameplayCore.UI.AttackController.States;
using GameplayCore.UI.AttackController.ReloadBtnComponent;

namespace GameplayCore.UI.AttackController
{


    /// <summary>
    /// Implements IStateObject, so the state classes reach these buttons through StateOwner.
    /// </summary>
    public class UIAttackControllerView : EMonoBehaviour, IStateObject<IBasicAttackViewState>
    {
        [SerializeField]
        private UnityEngine.UI.Button _meleeAttackBtn;

        /// <summary>
        /// The protected internal getters let the state classes read the serialized references
        /// without exposing the setters.
        /// </summary>
        protected internal UnityEngine.UI.Button MeleeAttackBtn { get { return _meleeAttackBtn; } }

        [SerializeField]
        private UIBtnCooldown _specialAttackBtn;

        protected internal UIBtnCooldown SpecialAttackBtn { get { return _specialAttackBtn; } }

        [SerializeField]
        private UIReloadBtn _reloadBtn;

        protected internal UIReloadBtn ReloadBtn { get { return _reloadBtn; } }

        [SerializeField]
        private Image _reloadCountdown;

        protected internal Image ReloadCountdown { get { return _reloadCountdown; } }

        [SerializeField]
        private SimpleJoystick _attackJoystick;

        protected internal SimpleJoystick AttackJoystick { get { return _attackJoystick; } }

        //state
        private IBasicAttackViewState _currState;
        /// <summary>
        /// Set through PreviousState. MeleeAttack and SpecialAttack read it to return where they
        /// came from.
        /// </summary>
        private IBasicAttackViewState _prevState;

        public void Init()
        {
            ActiveReloadOn reloadOn = new ActiveReloadOn(this);
            ActiveReloadOff reloadOff = new ActiveReloadOff(this);
            MeleeAttack meleeAttack = new MeleeAttack(this);
            SpecialAttack specialAttack = new SpecialAttack(this);
            Reload reload = new Reload(this);

            // AvailableStates holds the targets each state is given. ActiveReloadOff is not given
            // Reload, so a reload from it goes through ActiveReloadOn first.
            reloadOff.AvailableStates = new ABasicAttackViewState[] { specialAttack, meleeAttack, reloadOn };
            reloadOn.AvailableStates = new ABasicAttackViewState[] { specialAttack, meleeAttack, reload, reloadOff };
            meleeAttack.AvailableStates = new ABasicAttackViewState[] { reloadOff, reloadOn, reload };
            specialAttack.AvailableStates = new ABasicAttackViewState[] { reloadOff, reloadOn, reload };
            // Reload lists ActiveReloadOff but not ActiveReloadOn, so finishing a reload lands in
            // the reload-locked state.
            reload.AvailableStates = new ABasicAttackViewState[] { specialAttack, meleeAttack, reloadOff };
            //End-of: state init

            _currState = reloadOff;
            // The starting state is entered through the interface's Enable, not by calling Enabled
            // directly.
            _currState.Enable();
        }

        void Start()
        {
        }
        void Update()
        {
            // Update can run before Init, while no state exists yet.
            if (_currState != null)
            {
                _currState.OnFrameUpdate();
            }
        }

        /// <summary>
        /// Hides the whole button object, whatever interactability the states set.
        /// </summary>
        public void Disable_specialAttack()
        {
            _specialAttackBtn.gameObject.SetActive(false);
        }

        public void Disable_meleeAttack()
        {
            _meleeAttackBtn.gameObject.SetActive(false);
        }

        public IBasicAttackViewState CurrentState { get { return _currState; } set { _currState = value; } }
        public IBasicAttackViewState PreviousState { get { return _prevState; } set { _prevState = value; } }

        public bool SimulateReloadBtnPress()
        {
            if (_currState != null)
            {
                // Returns false when there is no state. Of the states shown, only ActiveReloadOn
                // overrides SimulateClickReload, returning true.
                return _currState.SimulateClickReload();
            }
            return false;
        }

        public void OnReloadEnd()
        {
            _currState.DoReloadEnd();
        }

        public void OnCanReload()
        {
            _currState.DoCanReload();
        }

        /// <summary>
        /// Writes the fill directly. While Reload is current, its next OnFrameUpdate overwrites
        /// this with its own smoothed value.
        /// </summary>
        public void CurrentBulletLoadedValue(float loaded) { ReloadCountdown.fillAmount = loaded; }
    }
}
