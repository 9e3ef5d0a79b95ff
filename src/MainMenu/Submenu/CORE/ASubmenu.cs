/*
 * Base for a menu panel that opens and closes by queuing command lists. Init stores the shared
 * linear command manager. A subclass then calls CommandsInit with its opening and closing commands
 * to build the idle, opening and closing states. Open and Close forward to the current state and
 * do nothing before that. Idle can go to either state, while opening and closing only switch to
 * each other.
 */
using System.Collections.Generic;
using eSavca.Command;
using eSavca.Command.Liniar;
using eSavca.Observer.Unity;
using eSavca.StateMachine;
using MainMenu.Submenu.CORE.States;
using UnityEngine;
using Utils.Command;
using Utils;
using eSavca.Utils;

namespace MainMenu.Submenu.CORE
{
    public abstract class ASubmenu : EMonoBehaviour, IStateObject<IBaseSubmenuState>
    {
        IBaseSubmenuState _currState;
        IBaseSubmenuState _prevState;

        /// <summary>
        /// Set by Init. The opening and closing states add their commands to it when enabled, so
        /// Init has to run before Open or Close.
        /// </summary>
        protected internal LiniarCommandManager<CommandHelper> LinearCommManager;

        protected ASubmenu()
        {}

        #region I S T A T E  O B J E C T  **************************************

        public IBaseSubmenuState CurrentState
        {
            get{  return _currState;  }
            set{  _currState = value; }
        }

        public IBaseSubmenuState PreviousState
        {
            get{  return _prevState;  }
            set{  _prevState = value;  }
        }

        #endregion

        public virtual void Init(LiniarCommandManager<CommandHelper> linManager)
        {
            LinearCommManager = linManager;
        }

        #region  S T A T E - M A C H I N E  *************************************

        protected void CommandsInit(List<ABaseCommand> commandsOpen, List<ABaseCommand> commandsClose)
        {
            var idleState = new Idle(this);
            var openState = new Opening(this, commandsOpen);
            var closeState = new Closing(this, commandsClose);

            idleState.AvailableStates = new ABaseSubmenuState[]
			{
					openState,
                    closeState
			};

            openState.AvailableStates = new ABaseSubmenuState[]
			{
                    closeState
			};

            closeState.AvailableStates = new ABaseSubmenuState[]
			{
                    openState					
			};

            _currState = idleState;
            _currState.Enable();
        }

        #endregion
        #region S E R V I C E S

        /// <summary>
        /// Keeps y and z from the 4:3 position and takes x from CalculateDistanceByAspect, given
        /// the screen size and the two x values. Only the horizontal position therefore follows the
        /// aspect ratio.
        /// </summary>
        protected Vector3 GetPosByAspect(Vector3 aspect_4x3, Vector3 aspect_16x9)
        {
            var result = aspect_4x3;
            result.x = Utils.Utils.CalculateDistanceByAspect(new Vector2(Screen.width, Screen.height), new Vector2(aspect_4x3.x, aspect_16x9.x));
            return result;
        }

        public void Open()
        {
            if (_currState != null)
                _currState.DoOpen();
        }

        public void Close()
        {
            if (_currState != null)
                _currState.DoClose();
        }

        #endregion

        /// <summary>
        /// Serializable so its fields can be set in the inspector: the object to move, its out
        /// position, and its in positions for 16:9 and 4:3.
        /// </summary>
        [System.Serializable]
        protected struct AnimStruct
        {
            public GameObject MovingObect;
            public Vector3 OutPos;
            public Vector3 InPos16x9;
            public Vector3 InPos4x3;
        }
    }
}
