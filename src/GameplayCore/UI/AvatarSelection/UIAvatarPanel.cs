/*
 * Builds the avatar selection list and tracks the chosen id. The first OnEnable fetches the avatar
 * sprite database from ObjectsFactory and instantiates one UIAvatarButton per entry under
 * _listAvatars; later enables reuse those tiles. Every enable subscribes to each tile, and every
 * disable unsubscribes. On a selection all checkers are hidden, the sender's is shown, the id is
 * stored and the Done button unlocks.
 */
using eSavca.Utils.Singletons;
using eSavca.Utils;
using Factory;
using Database;
using eSavca.Observer;
using eSavca.Observer.Unity;

using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine;

namespace GameplayCore.UI.AvatarSelection
{
    class UIAvatarPanel : MonoBehaviour
    {
        [SerializeField]
        private UIAvatarButton _avatarPrefab;

        [SerializeField]
        private Transform _listAvatars;

        [SerializeField]
        private Button _doneBtn;

        private List<UIAvatarButton> _avatars;

        /// <summary>
        /// -1 means no avatar has been chosen yet; SelectedAvatarID returns it unchanged.
        /// </summary>
        private int _currentAvatorId = -1;

        public int SelectedAvatarID { get { return _currentAvatorId; } }

        void Start()
        {
            // Done stays locked until the first selection.
            _doneBtn.interactable = false;
        }

        void OnEnable()
        {
            // Tiles are built only once. Disable and enable cycles keep the same instances and
            // their Init data.
            if (_avatars == null)
            {
                SpriteDatabase database = (SpriteDatabase)SingletonObject<ObjectsFactory>.Instance.GetDatabase(DatabaseType.Avatars);

                _avatars = new List<UIAvatarButton>();

                database.Data.Each((item, count) =>
                {
                    var uiAvatar = Instantiate<UIAvatarButton>(_avatarPrefab);
                    uiAvatar.transform.SetParent(_listAvatars);
                    // Each tile gets the database entry's id, which comes back as event data when
                    // it is clicked.
                    uiAvatar.Init(item.ID, item.Sprite);
                    _avatars.Add(uiAvatar);
                });
            }

            // Subscription is repeated on every enable and balanced by OnDisable.
            _avatars.Each((item, count) =>
            {
                item.AddEventListener(OnEventHandler);
            });
        }

        void OnDisable()
        {
            _avatars.Each((item, count) =>
            {
                item.RemoveEventListener(OnEventHandler);
            });
        }

        void OnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                case DispatchedType.UI_onAvatarSelected:
                    {
                        // Clears every tile and then marks one, so only the clicked tile shows its
                        // checker. For example, picking tile 3 after tile 1 hides tile 1's
                        // checker.
                        _avatars.Each((UIAvatarButton item, int count) => { item.HideChecker(true); });

                        UIAvatarButton b = ((UIAvatarButton)sender);
                        b.HideChecker(false);

                        // The id comes from event data, which is the value that tile received in
                        // Init.
                        _currentAvatorId = (int)e.Data;
                        _doneBtn.interactable = true;

                        break;
                    }
            }
        }
    }
}
