/*
 * Common base for the armor checker's states, binding each state to its ArmorCheckerObject owner
 * and the shared state interfaces.
 */
using eSavca.StateMachine;
using UnityEngine;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.ArmorChecker.States
{
    public abstract class ABase_CheckerObj : ABaseState<ArmorCheckerObject, ABase_CheckerObj, IBase_CheckerObj>, IBase_CheckerObj, IBaseState
    {
        public ABase_CheckerObj(ArmorCheckerObject item) : base(item) { }
    }
}
