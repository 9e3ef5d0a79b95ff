/*
 * Lockout state entered when fuel runs out. It shows the super-temperature particles and refills
 * fuel on the owning client. It returns to Off only once fuel reaches
 * PLAYER_JetPack_DisableUntilFuelFill, so input cannot relight the jetpack in the meantime. Remote
 * copies paint the sprite red on entry and white on exit, and RPC_On or RPC_Off can still move
 * them out. IsSleeping returns true here, unlike the base default.
 */
using eSavca.Observer;
using eSavca.Reference;
using eSavca.StateMachine;
using UnityEngine;

namespace GameplayCore.BaseModels.JetPack.Behaviour
{
    internal class Sleep : ABaseBehaviour
    {
        private Ref<float> _totalFuel;
        private readonly float _speedFuelGenerated;
        private readonly float _fuelLimit;
        private Vector3 _initialScale;

        public Sleep(AJetPack item, Ref<float> fuelValue, float speedFuelGenerated, float fuelLimit)
            : base(item)
        {
            _totalFuel = fuelValue;
            _speedFuelGenerated = speedFuelGenerated;
            _fuelLimit = fuelLimit;
            _initialScale = StateOwner.gameObject.transform.localScale;
            // Starts with the super-temperature effect off, so it appears only while Sleep is
            // active.
            ActivateSuperTemperature(false);
        }

        public override void Disabled()
        {
            if (StateOwner.HostPlayer.photonView != null && !StateOwner.HostPlayer.photonView.isMine)
            {
                StateOwner.SpriteJetPack.color = Color.white;
            }
            ActivateSuperTemperature(false);
        }

        public override void Enabled()
        {
            ActivateSuperTemperature(true);

            // Bots and the owner broadcast the Sleep RPC; other copies only mark the sprite red.
            if (StateOwner.HostPlayer.IsBotObject || StateOwner.HostPlayer.photonView.isMine)
            {
                if (StateOwner.HostPlayer.photonView != null)
                {
                    StateOwner.HostPlayer.photonView.RPC("PunRPCCall_BasePlayer_JetPackSleep", PhotonTargets.Others);
                }
            }
            else
            {
                StateOwner.SpriteJetPack.color = Color.red;
            }

            ParticleSystem[] particles = StateOwner.FireBreath.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem ps in particles)
            {
                ParticleSystem.EmissionModule psEmission = ps.emission;
                psEmission.enabled = false;
            }
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnFrameUpdate(float joystickHorizontalValue, float joystickVerticalValue)
        {
            if (StateOwner.HostPlayer.photonView != null && !StateOwner.HostPlayer.photonView.isMine)
            {
                return;
            }
                    
            _totalFuel.Value += Time.deltaTime * _speedFuelGenerated;
            if (_totalFuel.Value > _fuelLimit)
            {
                _totalFuel.Value = _fuelLimit;
            }

            UpdateViewData(_totalFuel.Value);

            // Set after UpdateViewData so the red tint overrides the fuel-based colour for the
            // whole lockout.
            StateOwner.SpriteJetPack.color = Color.red;
            
            // For example, with a threshold of 100 and a limit of 100, the jetpack wakes only when
            // fully refilled. ToWakeUp switches to Off, where input can relight it.
            if (_totalFuel.Value >= Settings.PLAYER_JetPack_DisableUntilFuelFill)
            {
                ToWakeUp();
            }
        }

        public override void ToWakeUp()
        {
           GotoState<Off>();
        }

        public override bool IsSleeping()
        {
            return true;
        }

        public override void RPC_On()
        {
            GotoState<On>();
        }

        public override void RPC_Off()
        {
            GotoState<Off>();
        }

        private void ActivateSuperTemperature(bool val)
        {
            ParticleSystem[] particles = StateOwner.SuperTemperature.GetComponentsInChildren<ParticleSystem>(true);
            foreach (ParticleSystem ps in particles)
            {
                ParticleSystem.EmissionModule psEmission = ps.emission;
                psEmission.enabled = val;
            }
        }
    }
}
