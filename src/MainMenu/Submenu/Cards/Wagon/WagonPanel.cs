/*
 * Base panel for a card wagon that acts as the parent of child items in a composite. Children
 * query it through OnEventHandler by passing a callback, asking for its wagon type, the panel
 * itself or whether it has focus. They also report actions, which the panel turns into messages to
 * its children or into the swipe-pause flag. While enabled, the panel also listens on the global
 * stream for a reset-all event, which calls ResetWagon.
 */
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using MainMenu.Submenu.Cards.Wagon.CORE;
using UnityEngine;

namespace MainMenu.Submenu.Cards.Wagon
{
    public class WagonPanel : ACompositeObj
    {
        /// <summary>
        /// These flags change only in the methods below. Subclasses read them through FLAG_FOCUSON
        /// and FLAG_PAUSE_SWIPESYS.
        /// </summary>
        private FLAG_Bool _focusOn;
        private FLAG_Bool _swipeSysPaused;

        [SerializeField] Transform _canvasParentTransform;

        /// <summary>
        /// Subclasses override this to report their own type to children. The base reports None.
        /// </summary>
        protected virtual WagonTypes TypeWagon
        {
            get { return WagonTypes.None; }
        }

        internal protected FLAG_Bool FLAG_FOCUSON
        {
            get { return _focusOn; }
        }

        internal protected FLAG_Bool FLAG_PAUSE_SWIPESYS
        {
            get { return _swipeSysPaused; }
        }

        public Transform CanvasParentTransform
        {
            get { return _canvasParentTransform; }
        }

        /// <summary>
        /// UnSelect is sent with null as the last argument, whereas OnSelect below passes the
        /// selecting child there.
        /// </summary>
        public virtual void OnDragStart()
        {
            TellInfo(WagonItemEventTypes.UnSelect, default(Pack), null);
        }

        public virtual void OnDragEnd()
        {
        }

        public virtual void ResetWagon()
        {
            TellInfo(WagonItemEventTypes.UnSelect, default(Pack), null);
        }

        /// <summary>
        /// The flag is set before FocusOn runs, so a focus query during that call already gets
        /// true.
        /// </summary>
        public virtual void OnWagonFocus()
        {
            _focusOn = FLAG_Bool.True;
            FocusOn();
        }

        public virtual void OnWagonUnFocus()
        {
            _focusOn = FLAG_Bool.False;
            FocusOff();
        }

        public override void OnEventHandler(object sender, ERespond e)
        {
            base.OnEventHandler(sender, e);

            // After the base handler has seen the event, EnumType is read as a DispatchedType.
            // Unlisted kinds fall through the switch.
            var definedEvent = (DispatchedType)e.EnumType;
            switch (definedEvent)
            {
                #region COMPOSITE CALLS - GETERS

                case DispatchedType.CompositeCall_GetParentType:
                {
                    // MethOut must hold an Action<object>. The answer is delivered by calling it,
                    // not by a return value.
                    var outMed = (System.Action<object>)e.MethOut;
                    outMed(TypeWagon);
                }
                    break;

                case DispatchedType.CompositeCall_GetParent:
                {
                    System.Action<object> outMed = (System.Action<object>)e.MethOut;
                    outMed(this);
                }
                    break;

                case DispatchedType.CompositeCall_GetParentFocus:
                {
                    var outMed = (System.Action<object>)e.MethOut;
                    outMed(_focusOn == FLAG_Bool.True);
                }
                    break;

                #endregion

                case DispatchedType.CompositeCall_OnChildAction:
                    // Parameters is an object[]: item 0 is the action, and for Refresh, items 1
                    // and 2 are forwarded unchanged in a new Pack.
                    var info = (Pack)e.Data;
                    var itemAction = (WagonItemEventTypes)((object[])info.Parameters)[0];

                    switch (itemAction)
                    {
                        case WagonItemEventTypes.OnSelect:
                            TellInfo(WagonItemEventTypes.UnSelect, default(Pack), (AElementalObj)sender);
                            break;

                        case WagonItemEventTypes.Refresh:
                            TellInfo(WagonItemEventTypes.Refresh,
                                new Pack { Parameters = new[] { ((object[])info.Parameters)[1], ((object[])info.Parameters)[2] } }, 
                                (AElementalObj)sender);
                            break;

                        case WagonItemEventTypes.Call_Pause_SwipeSys:
                            _swipeSysPaused = FLAG_Bool.True;
                            break;

                        case WagonItemEventTypes.Call_UnPause_SwipeSys:
                            _swipeSysPaused = FLAG_Bool.False;
                            break;
                    }
                    break;
            }
        }

        private void OnStreamEvent(eSavca.EventSystem.BaseEvent e)
        {
            var evData = (Pack)((StreamEvent)e).Data;
            var evenetType = (DispatchedType)e.Type;
            switch (evenetType)
            {
                case DispatchedType.CompositeCall_ResetAll:
                    ResetWagon();
                    break;
            }
        }

        /// <summary>
        /// The listener is added on every enable and removed on every disable, so these calls must
        /// stay paired.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            /*
             * START LISTENER OF - CompositeCall_ResetAll ....
             */
            GameStream<DispatchedType>.AddEventListener(DispatchedType.CompositeCall_ResetAll, OnStreamEvent);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // STOP LISTENER OF - CompositeCall_ResetAll ....
            GameStream<DispatchedType>.RemoveEventListener(DispatchedType.CompositeCall_ResetAll, OnStreamEvent);
        }
    }
}
