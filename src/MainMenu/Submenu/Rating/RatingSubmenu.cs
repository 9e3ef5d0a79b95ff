/*
 * Shows a leaderboard panel that slides in and out and fills itself with ranked rows. Init builds
 * two tween command lists and passes both to the base class through CommandsInit. The first list
 * moves the panel vertically into view, and its first callback calls RefreshData. The second list
 * moves the panel from the in position back to the out position. RefreshData clears the old rows,
 * shows the loading object and requests entries from FirebaseRDB. Its callback sorts the entries,
 * builds up to 50 rows and shows the player's own rank.
 */
using eSavca.Command.Liniar;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Command;
using eSavca.Command;


namespace MainMenu.Submenu.Rating
{
    public class RatingSubmenu : Submenu.CORE.ASubmenu
    {
        [SerializeField]
        private AnimStruct _body;
        [SerializeField]
        private RatingLine _rLine_pref;
        [SerializeField]
        private GameObject _loadingGo;
        [SerializeField]
        private Transform _itemsContainer;
        [SerializeField]
        private Text _tfield_currPosition;


        public override void Init(LiniarCommandManager<CommandHelper> linManager)
        {
            base.Init(linManager);

            // The in position is picked from the 4:3 or 16:9 value to match the current screen
            // aspect.
            var inPos = GetPosByAspect(_body.InPos4x3, _body.InPos16x9);

            var anim_l = new List<ABaseCommand>
            {
                new TweenFuncComm.TweenFuncCommand( _body.MovingObect, () =>
                {
                    RefreshData();
                }, (val) =>
                {
                    // Only y is animated, from OutPos.y to inPos.y over 0.45 s; x and z stay at
                    // the OutPos values.
                    _body.MovingObect.transform.localPosition = new Vector3( _body.OutPos.x, val, _body.OutPos.z);
                }, () =>
                {
                   
                }, _body.OutPos.y, inPos.y, 0.45f, iTween.EaseType.easeOutBack)
            };


            var anim_2 = new List<ABaseCommand>
            {
                new TweenFuncComm.TweenFuncCommand( _body.MovingObect, () =>
                {
                   
                }, (val) =>
                {
                    // The tween runs val from 0 to 1 over 0.15 s. Vector3.Lerp clamps val, so the
                    // easeOutBack overshoot cannot push the panel past either end.
                    _body.MovingObect.transform.localPosition = Vector3.Lerp(inPos, _body.OutPos, val);
                }, () =>
                {
                }, 0f, 1f, 0.15f, iTween.EaseType.easeOutBack)
            };


            CommandsInit(anim_l, anim_2);
        }

        private void RefreshData()
        {
            _loadingGo.SetActive(true);
            Utils.Utils.ClearContainer(_itemsContainer);
            // The rank text is cleared first, so an old rank does not stay on screen if the player
            // is not in the new list.
            _tfield_currPosition.text = String.Empty;

            Action<List<Pack>> onTop = new Action<List<Pack>>((List<Pack> items) =>
            {
                items.Sort(delegate (Pack t1, Pack t2)
                {
                    // Entries are sorted in ascending order by the integer in Parameters[3].
                    // Int32.Parse throws on text that is not a number, and then the rest of this
                    // callback does not run.
                    return Int32.Parse((string)t1.Parameters[3]).CompareTo(Int32.Parse((string)t2.Parameters[3]));
                });

                int iterCount = 0;

                string currID = SingletonEMonoBehaviour<FirebaseRDB>.Instance.PositionID;

                // The loop walks backwards, so the largest value gets rank 1. For example, values
                // 10, 30 and 20 sort to 10, 20, 30 and are ranked 30→1, 20→2, 10→3.
                for (int i = items.Count - 1; i >= 0; --i)
                {
                    ++iterCount;

                    var item = items[i];
                    var pars = item.Parameters;

                    // Rows are created only for ranks 1 to 50, but the loop still visits every
                    // entry so the player's rank can be found below 50.
                    if (iterCount <= 50)
                    {
                        var cRLine = Instantiate(_rLine_pref);
                        cRLine.transform.SetParent(_itemsContainer);

                        cRLine.Init(iterCount, (string)pars[2], (string)pars[3]);
                    }

                    // If several entries match PositionID, the last match wins, which is the
                    // lowest rank.
                    if(currID == (string)pars[1])
                    {
                        _tfield_currPosition.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][8] + " " + iterCount;
                    }
                }


                var c = _itemsContainer.GetComponent<RectTransform>();

                if (c != null)
                {
                    // Setting the container's y back to -1 returns the list to its top after it is
                    // refilled.
                    c.anchoredPosition = new Vector2(c.anchoredPosition.x, -1);
                }

                _loadingGo.SetActive(false);
            });

            SingletonEMonoBehaviour<FirebaseRDB>.Instance.GetTop100(onTop);
        }

        private void OnEnable()
        {

        }

        private void OnDisable()
        {

        }
    }
}
