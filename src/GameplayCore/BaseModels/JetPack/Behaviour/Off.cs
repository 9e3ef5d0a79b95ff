/*
 * Idle state of the jetpack. Each frame on the owning client it refills fuel up to a limit and
 * refreshes the fuel display. When the jump-fly joystick condition holds, it switches to On and
 * passes the stick values along. Entering Off stops the flame particles and, on the owning client,
 * tells remote copies to enter Off. Remote copies change state only through RPC_On or ToSleep.
 */
using eSavca.Observer;
using eSavca.Reference;
using eSavca.StateMachine;
using UnityEngine;

namespace GameplayCore.BaseModels.JetPack.Behaviour
{
    internal class Off : ABaseBehaviour
    {
        private Ref<float> _totalFuel;
        private readonly float _speedFuelGenerated;
        private readonly float _fuelLimit;

        public Off(AJetPack item, Ref<float> fuelValue, float speedFuelGenerated, float fuelLimit)
            : base(item)
        {
            _totalFuel = fuelValue;
            _speedFuelGenerated = speedFuelGenerated;
            _fuelLimit = fuelLimit;
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            if (StateOwner.HostPlayer.photonView != null && StateOwner.HostPlayer.photonView.isMine)
            {
                // Tells the other clients to enter Off. It is sent only by the owner's copy,
                // not by remote copies entering Off.
                StateOwner.HostPlayer.photonView.RPC("PunRPCCall_BasePlayer_JetPackOff", PhotonTargets.Others);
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
            // UseJetPack gates the whole update, so when it is false neither takeoff nor
            // refuelling happens.
            if (!StateOwner.UseJetPack)
            {
                return;
            }
            // Only the owner's copy runs fuel and input logic; remote copies are moved by the RPC
            // overrides.
            if (StateOwner.HostPlayer.photonView != null && !StateOwner.HostPlayer.photonView.isMine)
            {
                return;
            }

            if (Settings.CONDITION_JumpFly(joystickHorizontalValue, joystickVerticalValue))
            {
                GotoState<On>(new Pack{ Parameters = new object[]{ joystickHorizontalValue, joystickVerticalValue } });
            }

            // For example, a refill speed of 20 and a 0.02 s frame add 0.4 fuel, which is then
            // clamped to _fuelLimit below.
            _totalFuel.Value += Time.deltaTime * _speedFuelGenerated;
            if (_totalFuel.Value > _fuelLimit)
            {
                _totalFuel.Value = _fuelLimit;
            }

            UpdateViewData(_totalFuel.Value);
        }

        public override void RPC_On()
        {
           GotoState<On>();
        }

        public override void ToSleep()
        {
            GotoState<Sleep>();
        }
    }
}
