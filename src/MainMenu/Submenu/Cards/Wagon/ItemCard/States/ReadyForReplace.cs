/*
 * Blinks a weapon card that is waiting to be swapped: each frame moves the card button's alpha
 * back and forth between 1 and 0. A press tells the parent this card is the swap target, and
 * Disabled restores the opaque white color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.ItemCard.States
{
    class ReadyForReplace : ABase_Card
    {
        /// <summary>
        /// Fade position in the range 0 to 1, used as alpha; _directionFade is 1 while fading out
        /// and -1 while fading in.
        /// </summary>
        float _timeCount = 0f;
        int _directionFade = 1;
        public ReadyForReplace(Card item) : base(item) { }

        public override void Disabled()
        {
            StateOwner.CardBtn.image.color = Color.white;
        }

        public override void Enabled()
        {
            StateOwner.ReadyForUpgrade.SetActive(false);
            StateOwner.AditionalComponents.SetActive(false);
            // Starts fully visible. If _directionFade is still -1 from an earlier visit, the first
            // frame overshoots 1, gets clamped and flips direction, so the fade still starts
            // downward.
            _timeCount = 1f;
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void OnCardPress()
        {
            StateOwner.DispatchEvent(new eSavca.Observer.ERespond(DispatchedType.CompositeCall_OnChildAction
                   , new eSavca.Observer.Pack { Parameters = new object[] { WagonItemEventTypes.OnSwitchCall_End} }));
        }

        public override void OnFrameUpdate()
        {
            // At 60 fps each frame moves the value by about 0.0167, so one fade out or in lasts
            // about a second.
            _timeCount -= (Time.deltaTime*_directionFade);
            if (_timeCount < 0f)
            {
                _timeCount = 0;
                _directionFade *= -1;
            }
            if (_timeCount > 1f)
            {
                _timeCount = 1;
                _directionFade *= -1;
            }

            StateOwner.CardBtn.image.color = new Color(1f, 1f, 1f, Mathf.Lerp(0, 1, _timeCount));
        }

        public override void DoUnpress()
        {
            GotoState<Idle>();
        }
    }
}
