/*
 * The expanded state of the weapon slot selector. It locks the main button and shows every digit
 * button. Each digit slides out to its own position, with a staggered start. A digit's click
 * handler is added only when its slide ends. A click reports the old and new index through the
 * callback, stores the new index on the owner, clears every digit handler and returns to Idle.
 */
using System;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Observer;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.WeaponChecker.States
{   //==============================================================
    internal class Expand : ABase_CheckerObj
    {
        /// <summary>
        /// The first argument is the index before the change and the second is the chosen digit.
        /// </summary>
        private Action<int, int> _onSelection;
        //----------------------------------------------------------
        public Expand(WeaponCheckerObject item, Action<int, int> onSelection) : base(item)
        {
            _onSelection = onSelection;
        }
        //----------------------------------------------------------
        public override void Disabled()
        {
            // This gives the main button back, so Idle's listener can open the selector again.
            StateOwner.BtnObj.interactable = true;
        }
        //----------------------------------------------------------
        public override void Enabled()
        {
            StateOwner.BtnObj.interactable = false;

            StateOwner.Digits.Each((digit, count) => {
                digit.SetActive(true);
                Button btn = digit.GetComponent<Button>();
                    btn.enabled = true;
                    // The current slot's digit is visible but not clickable, so the same index
                    // cannot be chosen twice.
                    btn.interactable = StateOwner.CurrCardIndex != count;
            });

            // Worked example: digit 0 moves to x 0 with no delay, and digit 2 moves to x 2.3 after
            // 0.2 s. Each move lasts 0.5 s.
            StateOwner.Digits.Each((digit, count) => {
                RectTransform rectTrans = digit.GetComponent<RectTransform>();
                Vector3 locPos = rectTrans.localPosition;
                Image dImg = digit.GetComponent<Image>();
                    // The digit stays transparent during its delay and turns white only when its
                    // own tween starts.
                    dImg.color = Color.clear;
                iTween.ValueTo(digit,
                               iTween.Hash("from", locPos.x, "to", 1.15f * count ,
                                          "time", 0.5f, "easetype", iTween.EaseType.easeOutBack,
                                          "delay", 0.1f * count,
                                          "onstart", (Action<object>) ( val => { dImg.color = Color.white; }),
                                          "onupdate", (Action<object>) ( val => {
                                              // locPos is this digit's captured copy of the
                                              // vector. The whole vector is written back because
                                              // localPosition cannot be changed field by field.
                                              locPos.x = (float)val;
                                              rectTrans.localPosition = locPos;
                                          }),
                                          "oncomplete", (Action<object>) ( val => {
                                              Button btn = digit.GetComponent<Button>();
                                              // A handler is attached only after the animation
                                              // ends, so a digit cannot be clicked while it is
                                              // still moving. count is captured per digit.
                                              btn.onClick.AddListener(() => OnDigitClick(count));
                                          })));
            });
        }
        //----------------------------------------------------------
        public override void Enabled(Pack data)
        {}
        //----------------------------------------------------------
        private void OnDigitClick(int index)
        {
            // The old index must be read before it is overwritten on the next line.
            _onSelection(StateOwner.CurrCardIndex, index);
            StateOwner.CurrCardIndex = index;

            StateOwner.Digits.Each((digit, count) => {
                digit.SetActive(true);
                Button btn = digit.GetComponent<Button>();
                // Clearing every handler here keeps the next Expand from adding duplicates to the
                // ones its tweens attach.
                btn.onClick.RemoveAllListeners();
            });

            GotoState<Idle>();
        }
        //==============================================================
    }
}
