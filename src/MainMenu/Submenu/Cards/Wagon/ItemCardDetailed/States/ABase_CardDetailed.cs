/*
 * The shared base for the detailed card states, binding the generic state type to CardDetailed as
 * the owner that states reach through StateOwner.
 */
using eSavca.StateMachine;
using eSavca.Observer;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.States
{     //===================================================
    public abstract class ABase_CardDetailed : ABaseState<CardDetailed, ABase_CardDetailed, IBase_CardDetailed>, IBase_CardDetailed
    {
        public ABase_CardDetailed(CardDetailed item) : base(item) {}
        //===================================================    
    }
}
