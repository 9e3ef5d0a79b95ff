/*
 * Resting state of the weapon selector. On entry it removes every child of PanelGroup, empties the
 * mask, and puts the selector and its bottom border back where they were at construction. Only a
 * build request makes it leave, moving to FillWithData.
 */
using UnityEngine;
using eSavca.Observer;
using eSavca.StateMachine;

namespace GameplayCore.UI.WeaponSelection.States
{
    class Idle : ABase_UIWeaponSelector
    {
        private RectTransform _rectTrans;
        private Vector2 _remPos;
        private Vector2 _remPos_bottomBorder;
        public Idle(UIWeaponSelector item) : base(item)
        {
            _rectTrans = StateOwner.GetComponent<RectTransform>();
            _remPos = _rectTrans.anchoredPosition;
            // Both positions are taken before Idle is first enabled, so they hold the layout's
            // starting values.
            _remPos_bottomBorder = StateOwner.BottomBorder.anchoredPosition;
        }

        public override void Disabled()
        {

        }
        public override void Enabled()
        {
            Utils.Utils.ClearContainer(StateOwner.PanelGroup);
            StateOwner.MaskImage.fillAmount = 0f;
            _rectTrans.anchoredPosition = _remPos;
            StateOwner.BottomBorder.anchoredPosition = _remPos_bottomBorder;
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnCall_BuildAndBring()
        {
            GotoState<FillWithData>();
        }
    }
}
