/*
 * Plays the card's entrance, a scale, a flip and a curved path, then moves to EndAnimation. A tap
 * reported by the tap controller while it runs ends the state early. Both exits tell EndAnimation
 * whether this is the last card (the shared counter at 1 or less) and whether a tap caused the
 * exit.
 */
using UnityEngine;
using System;
using eSavca.Observer;
using eSavca.EventSystem.Streams;
using eSavca.Reference;


namespace GiveCardChestScene.CardManager.States
{
    class AnimatedBringOn : ABase_card
    {
        private Ref<int> _commsLeftRef;
        public AnimatedBringOn(CardController item) : base(item)
        {
        }

        public override void Disabled()
        {
            // Unsubscribes, so taps after the state is left no longer trigger transitions.
            StateOwner.TapCtrl.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
            // Parameters must be an object[] holding the bool isNewCard at 0 and the Ref<int> at
            // 1; any other shape throws on these casts.
            var isNewCard = (bool)((object[])data.Parameters)[0];
            _commsLeftRef = (Ref<int>)((object[])data.Parameters)[1];

            // The text fields appear and the tap listener is added only after the 0.5f passed to
            // SecondsMethod, so taps made before then are not heard.
            StateOwner.StartCoroutine(Utils.Utils.SecondsMethod(0.5f, () => {
                StateOwner.TField_quantity.gameObject.SetActive(true);
                StateOwner.TField_title.gameObject.SetActive(true);
                StateOwner.TField_gold_quantity.gameObject.SetActive(true);

                StateOwner.TapCtrl.AddEventListener(OnEventHandler);
            }));

            if (isNewCard)
            {
                GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg, new Pack()
                {
                    Parameters = new object[] { Settings.AlertMessages[AlertMsgType.NewItemFound].Value, 1.5f }
                });
            }

            // The card starts at 75% size and grows to full size after a 0.1-second delay, while
            // the rotation to -180 degrees on y runs alongside.
            StateOwner.transform.localScale = Vector3.one * 0.75f;
            iTween.ScaleTo(StateOwner.gameObject, iTween.Hash("name", "animOn_Card_scale", "scale", Vector3.one, "delay", 0.1f, "time", 0.75f, "easetype", iTween.EaseType.easeInSine));

            iTween.RotateTo(StateOwner.gameObject, iTween.Hash("name", "animOn_Card_rotate", "y", -180f, "time", 0.75f, "easetype", iTween.EaseType.easeInSine));

            // The path begins at the card's current position, so the move starts without a jump.
            // The names given to the tweens let OnEventHandler stop them.
            Vector3[] hPath = new Vector3[]
            {
                StateOwner.transform.position,
                new Vector3(3f, 1f, -0.05f),
                new Vector3(0.5f, 2.5f, -0.05f),
                new Vector3(-1.75f, 2f, -0.05f),
                new Vector3(-3.5f, 1f, -0.05f)
            };

            iTween.MoveTo(StateOwner.gameObject, iTween.Hash(
                "path", hPath, 
                "name", "animOn_Card_move", 
                "time", 1f, 
                "delay", 0.2f, 
                "easetype", iTween.EaseType.easeOutSine,
                "oncomplete", new Action<object>(val => 
                {
                    GotoState<EndAnimation>(new Pack() { Parameters = new object[] { _commsLeftRef.Value <= 1, false } });
                })));
        }

        private void OnEventHandler(object sender, ERespond e)
        {
            var eType = (DispatchedType)(object)e.EnumType;

            if (eType != DispatchedType.Process_End) return;
            
            // With more cards still to come, the three named tweens are stopped, and any
            // StopByName failure is swallowed. For example, with a counter of 3 the tweens stop
            // and EndAnimation gets {false, true}; with a counter of 1 the tweens keep running and
            // EndAnimation gets {true, true}.
            if(_commsLeftRef.Value > 1)
            {
                try
                {
                    iTween.StopByName("animOn_Card_scale");
                }
                catch(System.Exception)
                {

                }

                try
                {
                    iTween.StopByName("animOn_Card_rotate");
                }
                catch (System.Exception)
                {

                }

                try
                {
                    iTween.StopByName("animOn_Card_move");
                }
                catch (System.Exception)
                {

                }

            }

            StateOwner.StartCoroutine(Utils.Utils.FramedMethod(() =>
            {
                GotoState<EndAnimation>(new Pack() { Parameters = new object[] { _commsLeftRef.Value <= 1, true } });
            }));
            
        }
    }
}
