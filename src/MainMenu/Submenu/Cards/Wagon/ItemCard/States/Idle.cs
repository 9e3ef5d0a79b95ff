/*
 * Resting state of a wagon card: it resets the card's visuals and routes input to the next state.
 * A press asks the parent for focus and moves to Pressed only on true. DoReadySwitch enters
 * ReadyForReplace for weapon cards only, and DoRefresh goes back to Builder, which rebuilds the
 * card and returns here.
 */
using UnityEngine;

namespace MainMenu.Submenu.Cards.Wagon.ItemCard.States
{
    class Idle : ABase_Card
    {
        public Idle(Card item) : base(item) { }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            // Undoes what Pressed and ReadyForReplace change: extras come back on, and both
            // highlights and all four action buttons are hidden.
            StateOwner.AditionalComponents.SetActive(true);
            StateOwner.HighLight.gameObject.SetActive(false);
            StateOwner.HighLightLong.Show(false);

            StateOwner.BtnInfo.Show(0f, false);
            StateOwner.BtnUpgrade.Show(0f, false);
            StateOwner.BtnUse.Show(0f, false);
            StateOwner.BtnSwitch.Show(0f, false);

            // Exactly one strip and one upgrade marker end up active, chosen by the readiness flag
            // that Builder computed.
            StateOwner.ProgressStrip_Blue.gameObject.SetActive(!StateOwner.CardFLAG_readyToImprove);
            StateOwner.ProgressStrip_Green.gameObject.SetActive(StateOwner.CardFLAG_readyToImprove);

            StateOwner.ReadyForUpgrade.SetActive(StateOwner.CardFLAG_readyToImprove);
            StateOwner.NotReadyForUpgrade.SetActive(!StateOwner.CardFLAG_readyToImprove);
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void OnCardPress()
        {
            // The parent answers with a boxed bool; a false answer, or no call of the callback,
            // leaves the card in Idle.
            var issueCommand = new eSavca.Observer.ERespond(

              (wagonFocus) =>
              {
                  if ((bool)wagonFocus == true)
                      GotoState<Pressed>();
              }
             , DispatchedType.CompositeCall_GetParentFocus);

            StateOwner.DispatchEvent(issueCommand);
        }

        public override void DoReadySwitch()
        {
            if (StateOwner.FLAG_IsWeaponCard == true)
                GotoState<ReadyForReplace>();
        }

        public override void DoRefresh()
        {
            GotoState<Builder>();
        }
    }
}
