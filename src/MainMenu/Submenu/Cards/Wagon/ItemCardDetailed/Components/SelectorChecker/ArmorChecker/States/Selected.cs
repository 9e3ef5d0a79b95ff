/*
 * The selected state of the armor checker. It shows the check mark and makes the owner's button
 * non-interactable, so the button can no longer reach Idle's press handler. Its Disabled does
 * nothing, so leaving this state does not undo either change.
 */
using eSavca.StateMachine;
using eSavca.Observer;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.ArmorChecker.States
{   //==============================================================
    internal class Selected : ABase_CheckerObj
    {
        public Selected(ArmorCheckerObject item) : base(item) { }
        //----------------------------------------------------------
        public override void Disabled()
        {}
        //----------------------------------------------------------
        public override void Enabled()
        {
            StateOwner.CheckerObj.SetActive(true);
            // With the button locked, a second press cannot run the selection callback again while
            // the card is selected.
            StateOwner.BtnObj.interactable = false;
        }
        //----------------------------------------------------------
        public override void Enabled(Pack data)
        {}
        //==============================================================
    }
}
