/*
 * Armor-card slot selector that runs a two-state machine, Idle and Selected, and hands the select
 * action to Idle.
 */
using UnityEngine;
using eSavca.Utils;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.ArmorChecker
{
    public class ArmorCheckerObject : ACheckerObj,IStateObject<States.IBase_CheckerObj>
    {
        #region Fields (Should be in on the prefab)


        /// <summary>
        /// Checker object that the states reach through CheckerObj.
        /// </summary>
        [SerializeField]
       GameObject _checker;
        #endregion

        #region Public Accesors
  

        protected internal GameObject CheckerObj { get { return _checker; } }
        #endregion

        #region Public methods

        /// <summary>
        /// A null action means there is nothing to swap, so the machine starts in Selected.
        /// Otherwise it starts in Idle, which holds the action and may move only to Selected.
        /// Selected's AvailableStates is null, so it lists no way out.
        /// </summary>
        public override void Init(System.Action onSelectAction)
        {
            #region States initialize
            var _idle = new States.Idle(this, onSelectAction);
            var _selected = new States.Selected(this);
            _idle.AvailableStates = new States.ABase_CheckerObj[] { _selected };
            _selected.AvailableStates = null;

            if (onSelectAction == null)
                _currState = _selected;
            else
                _currState = _idle;

            _currState.Enable();
            #endregion
        }
        #endregion

        #region StateMachine
        MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.ArmorChecker.States.IBase_CheckerObj _currState;
        MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.ArmorChecker.States.IBase_CheckerObj _prevState;

        public States.IBase_CheckerObj CurrentState { get { return _currState; } set { _currState = value; } }

        public States.IBase_CheckerObj PreviousState { get { return _prevState; } set { _prevState = value; } }

        #endregion
    }
}
