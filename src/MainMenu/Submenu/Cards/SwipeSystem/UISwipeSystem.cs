/*
 * Horizontal wagon carousel run by a state machine. Init builds the six states and their allowed
 * transitions, then starts in Neutral. Unity's Update, OnMouseDrag and OnMouseUp forward frame,
 * drag and release events to whichever state is current. States read the camera, the wagon list
 * and the current index through the internal properties, and OnDrag changes the index through a
 * Ref wrapper. CardsSelectorSubMenu calls Init once, ResetData and OnOpen on each open, and
 * OnClose on each close.
 */
using UnityEngine;
using eSavca.StateMachine;
using System.Collections.Generic;
using MainMenu.Submenu.Cards.Wagon;
using eSavca.Observer;
using MainMenu.Submenu.Cards.SwipeSystem.States;
using eSavca.Reference;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.SwipeSystem
{
    public class UISwipeSystem : MonoBehaviour, IStateObject<IBase_SwipeState>
    {
        /// <summary>
        /// One wagon and the camera x that OnDragEnd moves to when this wagon is current.
        /// </summary>
        [System.Serializable]
        protected internal struct PanelStruct
        {
            public WagonPanel Wagon;
            public float XPos;
        }

        #region INSP

        [SerializeField]
        private Camera _cameraView;
        [SerializeField]
        private List<PanelStruct> _panels;
        #endregion

        #region STATE FIELDS

        IBase_SwipeState _currState;
        IBase_SwipeState _prevState;
        #endregion

        #region PRIVATE VARS

        /// <summary>
        /// Index into _panels of the wagon in view. OnDrag, Idle.ForceUpdateIndex and ResetData
        /// write it.
        /// </summary>
        private int _currentWagonIndex;
        #endregion

        #region INTERNAL PROPERTIES

        protected internal Camera ViewCamera
        {
            get
            {
                return _cameraView;
            }
        }
        protected internal List<PanelStruct> WagonPanels
        {
            get
            {
                return _panels;
            }
        }
        #endregion

        #region IStateObject

        public IBase_SwipeState CurrentState
        {
            get
            {
                return _currState;
            }
            set
            {
                _currState = value;
            }
        }

        public IBase_SwipeState PreviousState
        {
            get
            {
                return _prevState;
            }
            set
            {
                _prevState = value;
            }
        }
        #endregion

        #region INTERNAL METHODS

        protected internal int CurrentWagonIndex
        {
            get
            {
                return _currentWagonIndex;
            }
        }

        public void Init()
        {
            Neutral neutral = new Neutral(this);
            Idle idle = new Idle(this);
            Paused paused = new Paused(this);
            OnPreDrag predrag = new OnPreDrag(this);
            // The Ref's getter and setter close over _currentWagonIndex, so index changes made in
            // OnDrag land in this field.
            OnDrag drag = new OnDrag(this, 
            
                new Ref<int>(
                    ()=>
                    {
                        return _currentWagonIndex;
                    },
                    (val)=>
                    {
                        _currentWagonIndex = val;
                    }));
            
            OnDragEnd dragEnd = new OnDragEnd(this);

            // Transitions: Neutral→Idle; Idle→OnPreDrag or Paused; Paused→Idle; OnPreDrag→OnDrag,
            // OnDragEnd or Paused; OnDrag→OnDragEnd; OnDragEnd→OnDrag or Idle.
            neutral.AvailableStates = new ABase_SwipeState[] { idle };
            idle.AvailableStates = new ABase_SwipeState[] {predrag, paused};
            paused.AvailableStates = new ABase_SwipeState[] { idle };

            predrag.AvailableStates = new ABase_SwipeState[] {drag, dragEnd, paused};
            drag.AvailableStates = new ABase_SwipeState[] { dragEnd };
            dragEnd.AvailableStates = new ABase_SwipeState[] { drag, idle };

            // Neutral is assigned directly and enabled by hand, since no transition leads into it.
            _currState = neutral;
            _currState.Enable();
        }

        public void ResetData()
        {
            _currentWagonIndex = 0;

            WagonPanels.Each((item, count) => 
            {
                item.Wagon.ResetWagon();
            });
        }

        /// <summary>
        /// Out-of-range indices are ignored. Of the shown states only Idle overrides
        /// ForceUpdateIndex, so a request made in any other state does nothing.
        /// </summary>
        public void ShowWagon(int index)
        {
            if(index >= 0 && (index < WagonPanels.Count))
            {
                if(_currState != null)
                {
                    _currState.ForceUpdateIndex(ref _currentWagonIndex, index);
                }
                
            }
        }

        public void OnClose()
        {
            // Unfocuses only when the flag is Non or True, the counterpart of the focus check in
            // Idle.
            if (WagonPanels[_currentWagonIndex].Wagon.FLAG_FOCUSON == FLAG_Bool.Non ||
                WagonPanels[_currentWagonIndex].Wagon.FLAG_FOCUSON == FLAG_Bool.True)
            {
                WagonPanels[_currentWagonIndex].Wagon.OnWagonUnFocus();
            }
        }

        public void OnOpen()
        {
            if(_currState != null)
            {
                _currState.OnOpen();
            }
        }
        #endregion

        #region MONO

        void Update()
        {
            if(_currState != null)
            {
                _currState.OnFrameUpdate();
            }
        }

        /// <summary>
        /// Unity fires OnMouseDrag and OnMouseUp only with a collider on this object, and these two
        /// callbacks drive every drag state.
        /// </summary>
        void OnMouseDrag()
        {
            if(_currState != null)
            {
                _currState.OnDragAction();
            }
        }

        void OnMouseUp()
        {
            if(_currState != null)
            {
                _currState.OnDragEndAction();
            }
        }
        
        #endregion

    }
}
