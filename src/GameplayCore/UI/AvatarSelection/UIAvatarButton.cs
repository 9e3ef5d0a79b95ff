/*
 * One avatar tile. Init stores its id and sprite. A click dispatches UI_onAvatarSelected carrying
 * that id through the tile's own dispatcher, which UIAvatarPanel listens to. The _checker object
 * marks the tile as selected.
 */
using eSavca.Observer;
using eSavca.Utils.Singletons;

using UnityEngine.UI;
using UnityEngine;

namespace GameplayCore.UI.AvatarSelection
{
    class UIAvatarButton : SingletonEMonoBehaviour<UIAvatarButton>
    {
        [SerializeField]
        private GameObject _checker;

        [SerializeField]
        private Image _imageComponent;

        public void Init(int id, Sprite sprite)
        {
            _id = id;
            _imageComponent.sprite = sprite;
        }

        public void HideChecker(bool val = true)
        {
            // The flag is inverted: true hides the checker and false shows it.
            _checker.SetActive(!val);
        }

        void Start()
        {
            // Tiles start unmarked until the panel marks a selection.
            HideChecker(true);
        }

        private int _id;
        Button _button = null;

        void OnEnable()
        {
            // The Button is looked up on the first OnEnable and cached for later enables.
            if (_button == null)
            {
                _button = GetComponent<Button>();
            }

            _button.onClick.AddListener(OnClickMe);
        }

        void OnDisable()
        {
            _button.onClick.RemoveListener(OnClickMe);
        }

        void OnClickMe()
        {
            // The id travels as event data. UIAvatarPanel reads it as an int and casts the sender
            // to this type.
            DispatchEvent(new ERespond(DispatchedType.UI_onAvatarSelected, _id));
        }
    }
}
