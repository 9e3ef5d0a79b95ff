/*
 * Handles a pressed wagon card. Enabled takes a one-tap path for armor cards, or when the parent
 * wagon isn't MyDeck: it selects the card and opens its detailed view at once. Otherwise a two-tap
 * path highlights the card, shows action buttons and wires their listeners. Info and upgrade both
 * open the detailed view through OnCall_InfoWeaponCard, which returns to Idle, while the switch
 * button starts a replacement by notifying the parent. Disabled unhooks the listeners and restores
 * the card color.
 */
using eSavca.Observer;
using eSavca.Utils;
using Factory;
using MainMenu.Submenu.Cards.Wagon.CORE;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.ItemCard.States
{
    class Pressed : ABase_Card
    {

        public Pressed(Card item) : base(item) { }

        public override void Disabled()
        {
            // Removes all four listeners that the two-tap path adds, so re-entering Pressed
            // doesn't stack duplicates; removing a listener that was never added does nothing.
            StateOwner.BtnInfo.onClick.RemoveListener(OnCall_InfoWeaponCard);
            StateOwner.BtnUpgrade.onClick.RemoveListener(OnCall_InfoWeaponCard);
            StateOwner.BtnSwitch.onClick.RemoveListener(OnCall_Switch);
            StateOwner.BtnUse.onClick.RemoveListener(OnCall_Use);

            // Clears the half-transparent tint that OnCall_Switch applies.
            StateOwner.CardBtn.image.color = Color.white;
        }

        public override void Enabled()
        {
            //ask parent if this item deck is ready to select / if ArmorCard - just one touch
            bool oneTapCard = false;
            if (StateOwner.FLAG_IsWeaponCard == false) oneTapCard = true;
            // The parent reports its wagon type through this callback. oneTapCard is read right
            // after DispatchEvent, so the decision depends on the callback having run by then.
            var issueCommandSetWagon = new ERespond(
                (typeWagon) =>
                {
                    if ((WagonTypes)typeWagon != WagonTypes.MyDeck) oneTapCard = true;//select card only for MyDeck
                }
            , DispatchedType.CompositeCall_GetParentType);
            StateOwner.DispatchEvent(issueCommandSetWagon);

            if(oneTapCard == true)
            {
                //Send notify to parent about being selected
                StateOwner.DispatchEvent(new ERespond(DispatchedType.CompositeCall_OnChildAction, new Pack { Parameters = new object[] { WagonItemEventTypes.OnSelect } }));
                // Shrinks the card to 0.9 and lets iTween spring it back to full size over 1.5
                // seconds with an elastic ease.
                StateOwner.CardBtn.transform.localScale = Vector3.one*0.9f;
                iTween.ScaleTo(StateOwner.CardBtn.gameObject, iTween.Hash("scale", Vector3.one, "time", 1.5f, "easetype", iTween.EaseType.easeOutElastic));
                // Opening the detail view here also switches the card to Idle from inside this
                // Enabled call.
                OnCall_InfoWeaponCard();
            }
            else
            {
                // On the two-tap path both upgrade markers are hidden while the action buttons are
                // offered.
                StateOwner.ReadyForUpgrade.SetActive(false);
                StateOwner.NotReadyForUpgrade.SetActive(false);

                StateOwner.HighLightLong.Show(true);

                var issueCommandSetWagon2 = new ERespond(
                                             (typeWagon) =>
                                             {
                                                 if ((WagonTypes)typeWagon == WagonTypes.MyDeck)
                                                 {
                                                     if (StateOwner.FLAG_IsWeaponCard)
                                                     {
StateOwner.BtnSwitch.Show(0.35f, true);

// Info and upgrade exclude each other: a card ready to improve gets the upgrade button, and any
// other card gets info.
StateOwner.BtnInfo.Show(StateOwner.CardFLAG_readyToImprove ? 0.0f : 0.2f, StateOwner.CardFLAG_readyToImprove == false);
StateOwner.BtnUpgrade.Show(StateOwner.CardFLAG_readyToImprove ? 0.2f : 0f, StateOwner.CardFLAG_readyToImprove);
                                                     }
                                                 }
                                             }
                                            , DispatchedType.CompositeCall_GetParentType);
                StateOwner.DispatchEvent(issueCommandSetWagon2);

                if (StateOwner.FLAG_IsWeaponCard == false)
                {
                    StateOwner.BtnSwitch.Show(0f, false);
                    StateOwner.BtnInfo.Show(0.2f, true);
                    StateOwner.BtnUpgrade.Show(0.35f, StateOwner.CardFLAG_readyToImprove);
                }

                //Send notify to parent about being selected
                StateOwner.DispatchEvent(new ERespond(DispatchedType.CompositeCall_OnChildAction, new Pack { Parameters = new object[] { WagonItemEventTypes.OnSelect } }));

                StateOwner.BtnInfo.onClick.AddListener(OnCall_InfoWeaponCard);
                // Upgrade is wired to the same handler as info, so both buttons open the detailed
                // view.
                StateOwner.BtnUpgrade.onClick.AddListener(OnCall_InfoWeaponCard);
                StateOwner.BtnSwitch.onClick.AddListener(OnCall_Switch);
                StateOwner.BtnUse.onClick.AddListener(OnCall_Use);
            }
        }

        public override void Enabled(Pack data)
        {
        }

        public override void DoUnpress()
        {
            GotoState<Idle>();
        }



        private void OnCall_InfoWeaponCard()
        {
            // The parent composite comes back in the callback. The detailed card is loaded from
            // Resources, filled with this card's weapon or armor reference, and added as the
            // parent's child.
            var issueCommand = new ERespond(
                (father) =>
                {
                    var card = ObjectsFactory.Instance.GetGameObjectFromResources(StateOwner.FLAG_IsWeaponCard ? "UI/WeaponCardDetailed" : "UI/ArmorCardDetailed")
                                 .GetComponent<ItemCardDetailed.CardDetailed>();

                    if (StateOwner.FLAG_IsWeaponCard)
                        card.InitWeaponCard(StateOwner.WeaponCardData);
                    else
                        card.InitArmorCard(StateOwner.ArmorCardData);

                    ((ACompositeObj)father).Add(card, new Pack());
                }


            , DispatchedType.CompositeCall_GetParent);
            StateOwner.DispatchEvent(issueCommand);

            // Returns to Idle after the request, since the detail view is added to the parent, not
            // to this card.
            GotoState<Idle>();
        }

        private void OnCall_Use()
        {
        }
        private void OnCall_Switch()
        {
            // Marks the card as the one being switched: extras hidden, highlight shown, card at
            // half opacity. The parent then receives OnSwitchCall_Init.
            StateOwner.AditionalComponents.SetActive(false);
            StateOwner.HighLight.gameObject.SetActive(true);
            StateOwner.CardBtn.image.color = new Color(1f, 1f, 1f, 0.5f);
            StateOwner.DispatchEvent(new ERespond(DispatchedType.CompositeCall_OnChildAction
                , new Pack { Parameters = new object[] { WagonItemEventTypes.OnSwitchCall_Init } }));
        }
    }
}
