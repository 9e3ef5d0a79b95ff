/*
 * Shows who killed the player. PopulateData fills the panel with the killer's avatar border, face,
 * weapon, rarity colour, levels, nickname and kill/death tally, then slides it from the position
 * recorded in Start to the anchored origin. It then either asks the UIWeaponSelector singleton to
 * open or schedules Hide, which slides the panel back. Both methods stop any iTween on this
 * GameObject first and do their work through a Utils.Utils.FramedMethod coroutine, so a slide-in
 * and a slide-out never write anchoredPosition at the same time.
 */
using UnityEngine;
using System;
using Utils;

using eSavca.Utils.Singletons;

using Factory;
using UnityEngine.UI;

namespace GameplayCore.UI.WarriorKillerData
{
    public class UIKillerPanel : SingletonMonoBehaviour<UIKillerPanel>
    {
        [SerializeField]
        private RectTransform _panelTransform;

        [SerializeField]
        private Image _avaBorder;
        [SerializeField]
        private Image _killerFace;
        [SerializeField]
        private Image _killerGun;
        [SerializeField]
        private Image _killerGunRarBg;
        [SerializeField]
        private Text _killerGunLevel;

        [SerializeField]
        private Text _nickName;
        [SerializeField]
        private Text _dataKillStats;
        [SerializeField]
        private Text _killerLevel;

        /// <summary>
        /// Anchored position the panel had in Start. PopulateData slides out from here and Hide
        /// returns here, so Start must run before either of them.
        /// </summary>
        private Vector2 _remPos;

        private void Start()
        {
            _remPos = _panelTransform.anchoredPosition;
        }

        public void PopulateData(Sprite faceKiller, Sprite gunSprite, WeaponRariryType weaponRarType, int weaponLevel, 
            string nickName, int killerID, int killerLvl, bool useWeaponSelector = true)
        {
            iTween.Stop(gameObject);

            Action action = () =>
            {
                _avaBorder.sprite = SingletonObject<ObjectsFactory>.Instance.SPRITE_GetAvaBorder(killerLvl);
                _killerFace.sprite = faceKiller;
                _killerGun.sprite = gunSprite;
                _killerGunRarBg.color = Database.Utils.DataUtils.GetRarityProp(weaponRarType).ColorRarity;
                // Levels are zero-based in the data and shown one higher, so weaponLevel 0
                // displays "1"; the same holds for killerLvl below.
                _killerGunLevel.text = (weaponLevel + 1).ToString();
                _nickName.text = nickName;
                _killerLevel.text = (killerLvl + 1).ToString();

                var _killerStats = 0;
                var _deathStats = 0;
                // Each count defaults to 0 when the killer ID has no entry. For example,
                // KillStatistic[7] = 3 with no DeathsStatistic entry for 7 displays "3:0".
                if (SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress.DeathsStatistic.ContainsKey(killerID))
                {
                    _deathStats = SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress.DeathsStatistic[killerID];
                }
                if (SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress.KillStatistic.ContainsKey(killerID))
                {
                    _killerStats = SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress.KillStatistic[killerID];
                }
                _dataKillStats.text = _killerStats + ":" + _deathStats;

                // Slides in from _remPos to Vector2.zero over 0.5 seconds; easeOutBack overshoots
                // slightly before settling.
                iTween.ValueTo(gameObject, iTween.Hash("from", _remPos, "to", Vector2.zero, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack,
                    "onupdate", new Action<object>(val =>
                    {
                        _panelTransform.anchoredPosition = (Vector2)val;
                    })));

                if (useWeaponSelector)
                {
                    OpenWeaponSelector();
                }
                else
                {
                    // Without the selector the panel closes itself by calling Hide after the 5f
                    // passed to Utils.Utils.SecondsMethod.
                    StartCoroutine(Utils.Utils.SecondsMethod(5f, () =>
                    {
                        Hide();
                    }));
                }
            };

            StartCoroutine(Utils.Utils.FramedMethod(action));
        }

        public void Hide()
        {
            // Stops a slide-in that is still running, so its onupdate cannot overwrite the
            // positions this slide-out sets.
            iTween.Stop(gameObject);
            Action action = () => {
                // Starts from wherever the panel currently is, so hiding in the middle of a
                // slide-in does not make the panel jump.
                iTween.ValueTo(gameObject, iTween.Hash("from", _panelTransform.anchoredPosition, "to", _remPos, "time", 0.5f, "easetype", iTween.EaseType.easeInBack,
                    "onupdate", new Action<object>(val =>
                    {
                        _panelTransform.anchoredPosition = (Vector2)val;
                    })));
            };
            StartCoroutine(Utils.Utils.FramedMethod(action));
        }

        private void OpenWeaponSelector()
        {
            SingletonMonoBehaviour<UI.WeaponSelection.UIWeaponSelector>.Instance.PopulateData();
        }
    }
}
