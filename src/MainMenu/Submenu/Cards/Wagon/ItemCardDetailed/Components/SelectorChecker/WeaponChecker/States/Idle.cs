/*
 * The resting state of the weapon slot selector. On entry it moves every digit back to the origin
 * and hides it. It then shows only the current index's digit, with its Button disabled, as a plain
 * indicator. A press on the main button opens Expand.
 */
using eSavca.StateMachine;
using eSavca.Observer;
using eSavca.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.WeaponChecker.States
{   //==============================================================
    internal class Idle : ABase_CheckerObj
    {  
        //----------------------------------------------------------
        public Idle(WeaponCheckerObject item) : base(item)
        {}
        //----------------------------------------------------------
        public override void Disabled()
        {
            // This removes the handler added in Enabled, keeping one listener on each visit.
            StateOwner.BtnObj.onClick.RemoveListener(OnBtnPress);
        }
        //----------------------------------------------------------
        public override void Enabled()
        {
            StateOwner.BtnObj.onClick.AddListener(OnBtnPress);

            StateOwner.Digits.Each((digit, count) => {
                // This undoes the offsets that Expand's tweens left behind.
                digit.GetComponent<RectTransform>().localPosition = Vector3.zero;
                digit.SetActive(false);
            });

            int currIndex = StateOwner.CurrCardIndex;
            // Only indices 0 to 3 show a digit. Example: index 2 shows Digits[2], and an index of
            // 4 or more leaves every digit hidden.
            if (currIndex < 4) {
                StateOwner.Digits[currIndex].SetActive(true);
                // With its Button disabled, the digit cannot be clicked while the checker is idle.
                StateOwner.Digits[currIndex].GetComponent<Button>().enabled = false;
            }
        }
        //----------------------------------------------------------
        public override void Enabled(Pack data)
        {}
        //----------------------------------------------------------
        private void OnBtnPress()
        {
            GotoState<Expand>();
        }
        //==============================================================
    }
}
