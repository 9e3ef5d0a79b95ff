/*
 * Drives the reload countdown image while a reload is in progress. Enabled locks the reload
 * button, calls Reloading on it and seeds the displayed fill from the image. It then dispatches
 * UI_AttackCtrl_Reload with a callback that receives the reload duration and resets the elapsed
 * counter. Each frame the displayed fill drains at 2 per second but never falls below
 * elapsed/duration. DoReloadEnd finishes the button and moves to ActiveReloadOff.
 */
using eSavca.Observer;
using UnityEngine;

namespace GameplayCore.UI.AttackController.States
{
    class Reload : ABasicAttackViewState
    {
        public Reload(UIAttackControllerView item) : base(item)
        {
        }

        /// <summary>
        /// Reload duration in seconds, set by the dispatch callback.
        /// </summary>
        float _reloadTime;
        /// <summary>
        /// Seconds elapsed since the callback reset it.
        /// </summary>
        float _reloadCount;

        private float _fillAmount = 1f;

        public override void Disabled()
        {
            // Restores a full image so the next state shows a full loader.
            this.StateOwner.ReloadCountdown.fillAmount = 1f;
        }

        public override void Enabled()
        {
            this.StateOwner.ReloadBtn.Btn.interactable = false;
            this.StateOwner.ReloadBtn.Reloading();

            // Starts the drain from whatever fill the image currently shows.
            _fillAmount = StateOwner.ReloadCountdown.fillAmount;

            this.StateOwner.DispatchEvent(new ERespond(timeReload =>
            {
                _reloadTime = (float)timeReload;

                _reloadCount = 0;
            }, DispatchedType.UI_AttackCtrl_Reload));
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void OnFrameUpdate()
        {
            // The drain and the progress combine as max(previous − 2·dt, progress). Example with
            // full start and duration 2s: 1 − 2t meets t/2 at t = 0.4, showing 0.2. From then the
            // fill tracks progress, showing 0.5 at t = 1.
            _fillAmount -= Time.deltaTime * 2f;

            //bullet loader count
            _reloadCount += Time.deltaTime;

            // Ratio of elapsed time to the duration supplied by the callback. A value of 1 means
            // fully loaded.
            float currentBulletCount = _reloadCount / _reloadTime;

            //smoothly reload loader
            if (currentBulletCount > _fillAmount)
            {
                _fillAmount = currentBulletCount;
            }

            this.StateOwner.ReloadCountdown.fillAmount = _fillAmount;
        }

        public override void DoReloadEnd()
        {
            // Lets the reload button leave its reloading look before the state change.
            this.StateOwner.ReloadBtn.ReloadEnd();

            GotoState<ActiveReloadOff>();
        }
    }
}
