/*
 * Shows modal windows in response to game stream events, tracking one current window. Awake
 * initializes every configured window and hides all of them, along with a dark screen and a scene
 * blocker. An open event turns on the dark screen and blocker, looks up the window by type,
 * activates it and hands it the OK action, a callback that hides the dark screen and blocker, and
 * an optional data pack. A close event calls OnCancel on the current window; the event's bool
 * decides whether that callback runs.
 */
using System.Linq;
using eSavca.EventSystem;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using UnityEngine;

namespace GameplayCore.UI.Core
{
    class UIModalManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject _darkScreen;
        [SerializeField]
        private GameObject _sceneBlocker;
        [SerializeField]
        private WindowStruct[] _winCollection;

        private UIModalWindow _currentOpenedWindow;
        
        void Awake()
        {
            // Init runs on every window before any can be opened, and each starts inactive.
            foreach (var winStruct in _winCollection)
            {
                winStruct.UiWindow.Init();
                winStruct.UiWindow.gameObject.SetActive(false);
            }
            _darkScreen.SetActive(false);
            _sceneBlocker.SetActive(false);
        }

        void OnEnable()
        {
            // Listeners exist only while the manager is enabled, so events sent while it is
            // disabled are missed.
            GameStream<DispatchedType>.AddEventListener(DispatchedType.UI_ModalWindow_Open, this.OnStreamEvent);
            GameStream<DispatchedType>.AddEventListener(DispatchedType.UI_ModalWindow_Close, this.OnStreamEvent);
        }

        void OnDisable()
        {
            GameStream<DispatchedType>.RemoveEventListener(DispatchedType.UI_ModalWindow_Open, this.OnStreamEvent);
            GameStream<DispatchedType>.RemoveEventListener(DispatchedType.UI_ModalWindow_Close, this.OnStreamEvent);
        }

        private void OnStreamEvent(BaseEvent e)
        {
            // For an open event, Parameters[0] must be a UI_ModalWindow_Type, Parameters[1] an
            // Action run on OK, and an optional Parameters[2] a Pack passed to the window.
            Pack data = (Pack) ((StreamEvent) e).Data;
            DispatchedType messageType = (DispatchedType) e.Type;
            switch (messageType)
            {
                case DispatchedType.UI_ModalWindow_Open:
                    _darkScreen.SetActive(true);
                    _sceneBlocker.SetActive(true);
                    _currentOpenedWindow = GetWindowObject((UI_ModalWindow_Type) data.Parameters[0]);
                    // A type with no configured window leaves _currentOpenedWindow null, so a
                    // later close event does nothing.
                    if (_currentOpenedWindow == null)
                        return;
                    _currentOpenedWindow.gameObject.SetActive(true);
                    _currentOpenedWindow.OpenWindow((System.Action) data.Parameters[1], () =>
                    {
                        _darkScreen.SetActive(false);
                        _sceneBlocker.SetActive(false);
                    }, data.Parameters.Count() == 2 ? (Pack?) null : (Pack) data.Parameters[2] );
                    break;
                case DispatchedType.UI_ModalWindow_Close:
                    if (_currentOpenedWindow != null)
                    {
                        // Null Parameters cancels with the default totalClose of true. Otherwise
                        // Parameters[0] must be a bool. UIModalWindow.OnOk() sends true, so the
                        // dark screen and blocker are hidden.
                        if (data.Parameters == null)
                        {
                            _currentOpenedWindow.OnCancel();
                        }
                        else
                        {
                            _currentOpenedWindow.OnCancel((bool) data.Parameters[0]);
                        }
                    }
                    break;
            }
        }

        private UIModalWindow GetWindowObject(UI_ModalWindow_Type type)
        {
            // Returns the first entry whose type matches, so with duplicate types only the
            // earliest window is used. Returns null when none match.
            return _winCollection.Where(win => win.WType == type).Select(win => win.UiWindow).FirstOrDefault();
        }


        /// <summary>
        /// Serializable so the window array can be filled as type-window pairs in the inspector.
        /// </summary>
        [System.Serializable]
        private struct WindowStruct
        {
            public UI_ModalWindow_Type WType;
            public UIModalWindow UiWindow;
        }
    }
}
