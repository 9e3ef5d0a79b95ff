/*
 * The weapon slot checker. It owns the digit objects and the current card index, and it builds a
 * two-state machine. Idle and Expand each list the other as their only available state. Init must
 * run before any interaction: it stores the index, passes the selection callback to Expand, and
 * enables Idle directly as the first state.
 */
using System;
using eSavca.StateMachine;
using eSavca.Observer;
using UnityEngine;
using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.WeaponChecker.States;
using IBase = MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.WeaponChecker.States.IBase_CheckerObj;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.WeaponChecker
{   //==============================================================
    public class WeaponCheckerObject : ACheckerObj, IStateObject<IBase>
    {   private IBase _currState, _prevState;
        /// <summary>
        /// The array position of each digit is the card index it selects.
        /// </summary>
        [SerializeField] private GameObject[] _digits;
        //----------------------------------------------------------
        public IBase CurrentState { get => _currState; set => _currState = value; }
        public IBase PreviousState { get => _prevState; set => _prevState = value; }
        protected internal GameObject[] Digits { get => _digits; }
        /// <summary>
        /// Expand writes this after each selection, and Idle reads it to decide which digit to
        /// show.
        /// </summary>
        protected internal int CurrCardIndex { get; set; }
        //----------------------------------------------------------
        public override void Init(Action<int, int> onSelectAction, int currCardIndex)
        {
            CurrCardIndex = currCardIndex;

            Idle idle = new Idle(this);
            Expand expand = new Expand(this, onSelectAction);

            idle.AvailableStates = new ABase_CheckerObj[] { expand };
            expand.AvailableStates = new ABase_CheckerObj[] { idle };
                    
            // The first state is set directly and enabled without a previous state.
            _currState = idle;
            _currState.Enable();
        }
        //==============================================================
    }
}
