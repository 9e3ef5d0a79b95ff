/*
 * Keeps one submenu open at a time in the main menu and starts the battle from the home submenu.
 * Start closes any Photon connection, initializes every submenu with one shared command manager
 * and opens the submenu of the button that starts selected. A button press closes the open submenu
 * and releases the other buttons. The click that follows opens the submenu paired with the pressed
 * button.
 */
using eSavca.Command;
using eSavca.Command.Liniar;
using eSavca.Observer;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using MainMenu.MenuBtn;
using MainMenu.Submenu.CORE;
using System;
using Utils.Command;
using Assets.Scripts.TESTS.PhotonTest;
using UnityEngine;
using Database.PlayerData;

namespace MainMenu
{
    public class MenuManager : MonoBehaviour
    {
        #region INSP

        /// <summary>
        /// Inspector pair linking a menu button to the submenu it opens. SubMenu may be left empty;
        /// Start skips it, and a click on its button opens nothing.
        /// </summary>
        [System.Serializable]
        struct Submenus
        {
            public MenuBtn.MenuBtn Btn;
            public ASubmenu SubMenu;
        }

        [SerializeField]
        private FirstScene _TEMP_WarScene;
        [SerializeField]
        private Camera _cameraSubmenus;
        [SerializeField]
        private Submenus[] _subMenues;

        #endregion

        #region PRIVATE VARS

        /// <summary>
        /// Submenu now open. It is null after a button press has closed it and before the following
        /// click opens the next one.
        /// </summary>
        private ASubmenu _currentSelectedSubmenu;
        #endregion


        #region MONO

        void Start()
        {
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.Disconnect ();
            }

            // set sub menus states
            LiniarCommandManager<CommandHelper> linManager = new LiniarCommandManager<CommandHelper>("SubMenuAnimator");

            // Every non-null submenu is initialized with the same command manager instance, and
            // the button marked selected has its submenu opened in the same pass.
            _subMenues.Each((item, count) =>
            {
                if (item.SubMenu != null)
                {
                    item.SubMenu.Init(linManager);
                }

                if (item.Btn.IsSelected)
                {
                    var camDistance = _cameraSubmenus.transform.position.z;
                    var temp = item.SubMenu.transform.position;
                    temp.z = camDistance;

                    if (item.SubMenu != null)
                    {
                        _currentSelectedSubmenu = item.SubMenu;
                        _currentSelectedSubmenu.Open();
                    }

                    
                }
            });
        }

        void OnEnable()
        {
            // The same handler goes to both buttons and submenus. OnDisable removes exactly these
            // subscriptions, so the two loops must stay in step.
            _subMenues.Each((item, count) => 
            {
                item.Btn.AddEventListener(OnEventHandler);
                item.SubMenu.AddEventListener(OnEventHandler);
            });
        }

        void OnDisable()
        {
            _subMenues.Each((item, count) =>
            {
                item.Btn.RemoveEventListener(OnEventHandler);
                item.SubMenu.RemoveEventListener(OnEventHandler);
            });
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Linear search by reference over the pairs. The first match wins, so a button listed
        /// twice always maps to its first submenu, and an unlisted button gives null.
        /// </summary>
        private ASubmenu GetSubmenu(MenuBtn.MenuBtn btn)
        {
            foreach (var submenu in _subMenues)
            {
                if (submenu.Btn == btn)
                {
                    return submenu.SubMenu;
                }
            }
            return null;
        }

        #endregion

        #region EVENTS

        private void OnEventHandler(object sender, eSavca.Observer.ERespond e)
        {
            DispatchedType type = (DispatchedType)e.EnumType;

            switch (type)
            {
                case DispatchedType.UI_Btn_Down:
                    {
                        // select button
                        if (sender is Submenu.Home.HomeSubmenu)
                        {
                            // play the game

                            _subMenues.Each((item,count) => 
                            {
                                // Destroying each button's Collider2D stops further pointer hits
                                // on the menu buttons once the game starts.
                                Destroy(item.Btn.GetComponent<Collider2D>());
                            });

                            _TEMP_WarScene.ON_WAR_CALL();

                            _currentSelectedSubmenu.Close();

                            break;
                        }

                        // Any other sender is treated as a menu button, and all other buttons are
                        // released so only the pressed one stays down.
                        _subMenues.Each((item, count) => 
                        {
                            if (item.Btn != (MenuBtn.MenuBtn)sender)
                            {
                                item.Btn.Unpress();
                            }
                        });

                        // The press only closes. Opening waits for the UI_Btn_Click that follows,
                        // so a press without a click leaves no submenu open.
                        if (_currentSelectedSubmenu != null)
                        {
                            _currentSelectedSubmenu.Close();
                            _currentSelectedSubmenu = null;
                        }

                        break;
                    }
                case DispatchedType.UI_Btn_Click:
                    {
                        // show submenu

                        ASubmenu submenu = GetSubmenu((MenuBtn.MenuBtn)sender);

                        if (submenu != null)
                        {
                            _currentSelectedSubmenu = submenu;
                            _currentSelectedSubmenu.Open();
                        }
                        break;
                    }
            }
        }

        #endregion
    }
}
