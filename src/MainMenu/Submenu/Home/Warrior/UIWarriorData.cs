/*
 * Shows the player's avatar, nickname, level and XP progress bar, and lets the player change the
 * avatar and nickname. Awake pushes the stored nickname and the avatar ID from PlayerPrefs to the
 * Photon player. Refresh reads level data from the stored XP, and AnimatedShow tweens the bar
 * between two XP values and refreshes on level-up. Nickname editing opens a touch keyboard that
 * Update polls until it closes; the new name then goes to the database, Photon and the label.
 */
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Factory;
using GameplayCore.UI.AvatarSelection;
using MainMenu.Submenu.Home.Btns;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace MainMenu.Submenu.Home.Warrior
{
    public class UIWarriorData : MonoBehaviour
    {
        [SerializeField] private Image _avatarSprite;
        [SerializeField] private Text _nickName;
        [SerializeField] private Text _lvl;
        [SerializeField] private Image _progressBar;
        [SerializeField] private Text _progressLvl;
        [SerializeField] private UIAvatarPanel _avatarSelectionPanel;
        [SerializeField] private GameObject _fx_levelUp;
        /// <summary>
        /// Cameras that are turned off while the avatar panel is open and turned back on once an
        /// avatar is picked.
        /// </summary>
        [SerializeField] private Camera[] _cameraSet;

        /// <summary>
        /// Non-null only while a nickname edit is in progress.
        /// </summary>
        private TouchScreenKeyboard _keyboard;
        private string _nickNameValue = string.Empty;

        private void Awake()
        {
            PhotonNetwork.player.NickName = SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserNickName;
            // The avatar ID is stored in PlayerPrefs under "avaID" and sent as a Photon custom
            // property under the key taken from Settings.
            PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable
                {{Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID], PlayerPrefs.GetInt("avaID")}});

            _avatarSelectionPanel.gameObject.SetActive(false);
        }

        private void Start()
        {
            Refresh();
        }

        public void Refresh()
        {
            UserLevelData lvl =
                Database.Utils.DataUtils.GetLevelDataByXP(SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP);
            _nickName.text = PhotonNetwork.player.NickName;

            _avatarSprite.sprite =
                SingletonObject<ObjectsFactory>.Instance.SPRITE_GetAvatar(PlayerPrefs.GetInt("avaID"));

            _lvl.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][7] + " " +
                        lvl.LevelNumber.ToString();
            // Progress is the XP earned in the current level over its length: LevelLength 200 and
            // LevelLeft 50 give 150/200 and a fill of 0.75.
            _progressBar.fillAmount = (lvl.LevelLength - lvl.LevelLeft) * 1f / lvl.LevelLength * 1f;
            _progressLvl.text = (lvl.LevelLength - lvl.LevelLeft) + "/" + lvl.LevelLength;
        }

        /// <summary>
        /// The bar is first set to from, then after 0.5 s it is tweened linearly to to over 1 s.
        /// Reaching or passing length plays the level-up effect, and Refresh recomputes the level
        /// and bar from stored XP. Example: 40 to 100 with length 100 fills the bar and levels up.
        /// </summary>
        public void AnimatedShow(int from, int to, int length)
        {
            _progressLvl.text = from + "/" + length;
            _progressBar.fillAmount = from * 1f / length;
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", from,
                "to", to,
                "time", 1f,
                "easetype", iTween.EaseType.linear,
                "delay", 0.5f,
                "onupdate", new System.Action<object>(val =>
                {
                    _progressLvl.text = Mathf.FloorToInt((float) val) + "/" + length;
                    _progressBar.fillAmount = (float) val / length;
                }),
                "oncomplete", new System.Action<object>(val =>
                {
                    if (to >= length)
                    {
                        LevelUp();
                        Refresh();
                    }
                })
            ));
        }

        private void LevelUp()
        {
            _fx_levelUp.SetActive(true);
            // The effect is switched off by the callback passed to SecondsMethod with 3 seconds.
            StartCoroutine(Utils.Utils.SecondsMethod(3f, () => { _fx_levelUp.SetActive(false); }));
        }

        public void OnCallChangeAvatar()
        {
            _avatarSelectionPanel.gameObject.SetActive(true);
            _cameraSet.Each((cam, count) => { cam.enabled = false; });
        }

        public void OnAvatarSelected()
        {
            // Saving under "avaID" makes Awake and Refresh use the new avatar next time.
            PlayerPrefs.SetInt("avaID", _avatarSelectionPanel.SelectedAvatarID);
            PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable
                {{Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID], _avatarSelectionPanel.SelectedAvatarID}});
            _avatarSprite.sprite =
                SingletonObject<ObjectsFactory>.Instance.SPRITE_GetAvatar(_avatarSelectionPanel.SelectedAvatarID);
            _avatarSelectionPanel.gameObject.SetActive(false);
            _cameraSet.Each((cam, count) => { cam.enabled = true; });
        }

        public void OnCallChangeNickname()
        {
            // Update reads the typed text each frame while the keyboard is open.
            _keyboard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default);
        }

        void Update()
        {
            if (_keyboard != null)
            {
                if (_keyboard.active)
                {
                    _nickNameValue = _keyboard.text;
                }
                
                // When the keyboard closes, an empty text keeps the last value typed while it was
                // open and a cancel discards it; the keyboard is then dropped so this runs only once.
                if (_keyboard.done || _keyboard.wasCanceled || !_keyboard.active)
                {
                    if (!_keyboard.wasCanceled && _keyboard.text != string.Empty)
                    {
                        _nickNameValue = _keyboard.text;
                    }
                    else if (_keyboard.wasCanceled)
                    {
                        _nickNameValue = string.Empty;
                    }
                    
                    if (_keyboard == null)
                    {
                        return;
                    }
                    
                    // Dropping the reference stops Update polling until the next
                    // OnCallChangeNickname.
                    _keyboard.active = false;
                    _keyboard = null;
                    UpdateNickName();
                }
            }
        }

        private void UpdateNickName()
        {
            // An empty value, from a cancel or from nothing typed, leaves the database, the Photon
            // name and the label unchanged.
            if (_nickNameValue == string.Empty) return;
            SingletonEMonoBehaviour<FirebaseRDB>.Instance.AddNickName(_nickNameValue);
            PhotonNetwork.player.NickName = _nickNameValue;
            _nickName.text = _nickNameValue;
        }
    }
}
