/*
 * Base for a jet pack carried by a player. It owns a fuel level, an On/Off/Sleep state machine
 * that burns or refills it, and an optional fuel UI. Initialize must be called first: it fills the
 * tank, builds the states around the shared fuel value and starts in Off. Until then the current
 * state is null, so PreformUpdate and the Direct* calls do nothing. The host feeds input each
 * frame through PreformUpdate, and DirectOn, DirectOff, DirectSleep and DirectWakeUp forward mode
 * changes to the current state.
 */
using System;
using GameplayCore.BaseModels.JetPack.Behaviour;
using GameplayCore.BaseModels.Warrior;
using eSavca.StateMachine;
using UnityEngine;
using UnityEngine.UI;
using eSavca.Reference;

namespace GameplayCore.BaseModels.JetPack
{
    public abstract class AJetPack : MonoBehaviour, IStateObject<IBaseBehaviour>
    {
        #region Необходимость данных для Взаимодействия с JETPACK

        [SerializeField]
        private ParticleSystem _fireBreath;
        protected internal ParticleSystem FireBreath { get { return _fireBreath; } }

        [Tooltip("Max Fuel Volume")]
        [SerializeField]
        float _maxFuelVolume;
        public float BuffForce;

        [SerializeField]
        GameObject _UI_canvasGameObj;
        protected internal GameObject UI_CanvasGameObj { get { return _UI_canvasGameObj; } }

        [SerializeField]
        Image _UI_fuelGasImage;
        protected internal Image UI_FuelGasImg { get { return _UI_fuelGasImage; } }
        private float _currentFuelValue;
        
        #endregion

        private ABasePlayer _hostPlayer;
        public ABasePlayer HostPlayer { get { return _hostPlayer; } }

        [SerializeField]
        SpriteRenderer _spriteJetPack;
        protected internal SpriteRenderer SpriteJetPack { get { return _spriteJetPack; } }

        [SerializeField]
        ParticleSystem _superTemperature;
        protected internal ParticleSystem SuperTemperature { get { return _superTemperature; } }

        #region Состояния объекта

        /// <summary>
        /// These rates are copied into the states in Initialize, so changing them later does not
        /// affect states already built.
        /// </summary>
        [Tooltip("Speed fuel is used")]
        [SerializeField]
        float _fuelBurnSpeed = 1f;
        [Tooltip("Speed fuel is generated")]
        [SerializeField]
        float _fuelGeneratedSpeed = 1f;

        private IBaseBehaviour _currState = null;
        private IBaseBehaviour _prevState;
        private bool _useJetPack = true;

        /// <summary>
        /// Setting false hides the fuel canvas; setting true again does not show it.
        /// </summary>
        public bool UseJetPack {
            get { return _useJetPack; }
            set {
                _useJetPack = value;
                if (!_useJetPack)
                {
                    UI_CanvasGameObj.SetActive(false);
                }
            }
        }

        public void Initialize(ABasePlayer hostObj, bool botHost = false)
        {
            //Не нужен UI если это бот, или если мы не управляем игроком
            if (botHost || !hostObj.photonView.isMine)
            {
                // The fuel UI is kept only for a non-bot host that this client controls.
                UnityEngine.Object.Destroy(UI_CanvasGameObj);
            }
            _currentFuelValue = _maxFuelVolume;

            _hostPlayer = hostObj;

            // All three states read and write _currentFuelValue through their own Ref, so fuel
            // burnt in On is the same fuel that Off and Sleep refill. On gets the burn speed; Off
            // and Sleep get the refill speed and the cap.
            var onState = new On(this, new Ref<float>(() => _currentFuelValue, val => _currentFuelValue = val), _fuelBurnSpeed);
            var offState = new Off(this, new Ref<float>(() => _currentFuelValue, val => _currentFuelValue = val), _fuelGeneratedSpeed, _maxFuelVolume);
            var sleepState = new Sleep(this, new Ref<float>(() => _currentFuelValue, val => _currentFuelValue = val), _fuelGeneratedSpeed, _maxFuelVolume);

            // Each state may switch to either of the other two.
            onState.AvailableStates = new ABaseBehaviour[] { offState, sleepState };
            offState.AvailableStates = new ABaseBehaviour[] { onState, sleepState };
            sleepState.AvailableStates = new ABaseBehaviour[] { onState, offState };

            _currState = offState;
            _currState.Enable();
        }

        /// <summary> Контракт для УПРАВЛЕНИЯ /  ВЫЗЫВАЕТСЯ ИЗ UPDATE ЯВЛЯЕТСЯ ОБЩЕЙ ДЛЯ ВСЕХ ТИПОВ используемых у бота и человека </summary>
        public void PreformUpdate(float horInput, float verInput)
        {
            if (_currState != null)
            {
                _currState.OnFrameUpdate(horInput, verInput);
            }
        }

        public void DirectOn()
        {
            if (_currState != null)
            {
                _currState.RPC_On();
            }
        }

        public void DirectOff()
        {
            if (_currState != null)
            {
                _currState.RPC_Off();
            }
        }

        public void DirectSleep()
        {
            if(_currState != null)
            {
                _currState.ToSleep();
            }
        }

        public void DirectWakeUp()
        {
            if(_currState != null)
            {
                _currState.ToWakeUp();
            }
        }

        #endregion

        public IBaseBehaviour CurrentState { get { return _currState; } set { _currState = value; } }
        public IBaseBehaviour PreviousState { get { return _prevState; } set { _prevState = value; } }
        
    }
}
