/*
 * Thrust state. On the owning client it turns stick input into the player's Rigidbody2D velocity
 * each frame and burns fuel. It drops to Off when the turn-off condition holds and to Sleep when
 * fuel runs out. Enabled(Pack) is the local entry: it takes the stick values from Off, notifies
 * other clients and applies thrust at once. The plain Enabled serves remote entries and only
 * starts the flame effects. A looping burn sound exists for as long as the state is active.
 */
using eSavca.Observer;
using eSavca.Reference;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using GameplayCore.Managers;
using UnityEngine;

namespace GameplayCore.BaseModels.JetPack.Behaviour
{
    internal class On : ABaseBehaviour
    {
        private Ref<float> _totalFuel;
        private readonly float _speedBurnFuel;
        private Vector2 _directionFly = Vector2.zero;
        private GameObject _soundBurnFX;

        public On(AJetPack item, Ref<float> fuelValue, float speedFuelBurn)
            : base(item)
        {
            _totalFuel = fuelValue;
            _speedBurnFuel = speedFuelBurn;
        }

        public override void Disabled()
        {
            UnityEngine.Object.Destroy(_soundBurnFX);

            _soundBurnFX = null;
        }

        public override void Enabled()
        {
            ActivateParticles();
            AddSoundFX();
        }

        public override void Enabled(Pack data)
        {
            if (StateOwner.HostPlayer.photonView != null)
            {
                StateOwner.HostPlayer.photonView.RPC("PunRPCCall_BasePlayer_JetPackOn", PhotonTargets.Others);
            }

            ActivateParticles();
            AddSoundFX();

            // Parameters must be an object[] holding two boxed floats, horizontal then vertical,
            // as Off packs them; any other shape fails the casts.
            _directionFly = new Vector2((float)((object[])data.Parameters)[0], (float)((object[])data.Parameters)[1]);
            BurnDiesel();

        }

        public override void OnFrameUpdate(float joystickHorizontalValue, float joystickVerticalValue)
        {
            if (StateOwner.HostPlayer.photonView != null && !StateOwner.HostPlayer.photonView.isMine)
            {
                return;
            }

            if (Settings.CONDITION_JetPackTurnOff(joystickHorizontalValue, joystickVerticalValue))
            {
                GotoState<Off>();
                return;
            }

            // Horizontal input is doubled and vertical is used as is, so a stick at (0.5, 1) gives
            // a direction of (1, 1).
            _directionFly.x = joystickHorizontalValue * 2;
            _directionFly.y = joystickVerticalValue;

            BurnDiesel();
        }

        public override void RPC_Off()
        {
            GotoState<Off>();
        }

        public override void ToSleep()
        {
            GotoState<Sleep>();

        }

        #region Other methods
        private void BurnDiesel()
        {
            // Velocity is set, not added. It is the direction scaled by the direction force plus
            // BuffForce, plus an upward part from the up force plus BuffForce, so even a centred
            // stick still gives the upward part.
            StateOwner.HostPlayer.RigBody2D.velocity = (_directionFly * (Settings.PLAYER_JetPack_DirectionForce + StateOwner.BuffForce) + Vector2.up * (Settings.PLAYER_JetPack_UpForce + StateOwner.BuffForce)) * 1;
            StateOwner.HostPlayer.RPC_SyncRigBody2D();

            _totalFuel.Value -= Time.deltaTime * _speedBurnFuel;

            UpdateViewData(_totalFuel.Value);

            // When fuel reaches zero or less, the state goes to Sleep rather than Off.
            if (_totalFuel.Value <= 0)
            {
                ToSleep();
            }
        }

        private void ActivateParticles()
        {
            SoundManager.Instance.PlaySound(SoundCollection.FireBurnLaunch, StateOwner.transform.position, 3);

            ParticleSystem[] particles = StateOwner.FireBreath.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem ps in particles)
            {
                ParticleSystem.EmissionModule psEmission = ps.emission;
                psEmission.enabled = true;
            }
        }

        private void AddSoundFX()
        {
            _soundBurnFX = SoundManager.Instance.CreateLoopSound(SoundCollection.FireBurn);
            _soundBurnFX.transform.SetParent(StateOwner.transform);
            _soundBurnFX.transform.localPosition = Vector3.zero;
        }
        #endregion
    }
}
