/*
 * The idle state of an armor selector checker. While it is active it listens to the owner's button
 * and keeps the check mark hidden. A press runs the selection callback and moves to Selected.
 * Disabled removes the same handler that Enabled adds, so entering Idle again does not stack a
 * second listener on the button.
 */
using System;
using eSavca.StateMachine;
using eSavca.Observer;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.ArmorChecker.States
{   //==============================================================
    internal class Idle : ABase_CheckerObj
    {
        /// <summary>
        /// This callback runs on every press handled in this state, before the change to Selected.
        /// </summary>
        private Action _onSelect;
        //----------------------------------------------------------
        public Idle(ArmorCheckerObject item, Action onSelectAction) : base(item)
        {
            _onSelect = onSelectAction;
        }
        //----------------------------------------------------------
        public override void Disabled()
        {
            StateOwner.BtnObj.onClick.RemoveListener(OnBtnPress);
        }
        //----------------------------------------------------------
        public override void Enabled()
        {
            StateOwner.BtnObj.onClick.AddListener(OnBtnPress);
            // The check mark stays hidden until the Selected state shows it.
            StateOwner.CheckerObj.SetActive(false);
        }
        //----------------------------------------------------------
        public override void Enabled(Pack data)
        {}
        //----------------------------------------------------------
        private void OnBtnPress()
        {
            // The callback runs first, so whatever it does happens before Selected's Enabled shows
            // the mark.
            _onSelect();

            GotoState<Selected>();
        }
        //==============================================================
    }
}
