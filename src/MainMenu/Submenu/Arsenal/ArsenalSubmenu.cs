/*
 * Profile banner submenu: on init it builds a slide-in and a slide-out tween for the banner and
 * registers them through CommandsInit. The slide-in's first callback refreshes every text field
 * from the FirebaseRDB singleton. As a result, the shown nickname, ID, level, combat counts,
 * rating and critical stats are read again each time the banner slides in.
 */
using UnityEngine;
using System.Collections.Generic;
using MainMenu.Submenu.CORE;
using eSavca.Command.Liniar;
using Utils.Command;
using eSavca.Command;
using eSavca.Utils.Singletons;
using Database.Utils;

namespace MainMenu.Submenu.Arsenal
{
    public class ArsenalSubmenu : ASubmenu
    {
        #region INSP

        [SerializeField]
        private AnimStruct _banner;

        [SerializeField]
        private TextMesh _tMesh_nickName;
        [SerializeField]
        private TextMesh _tMesh_regID;
        [SerializeField]
        private TextMesh _tMesh_level;

        [SerializeField]
        private TextMesh _tMesh_kills;
        [SerializeField]
        private TextMesh _tMesh_assists;
        [SerializeField]
        private TextMesh _tMesh_deaths;

        [SerializeField]
        private TextMesh _tMesh_raiting;

        [SerializeField]
        private TextMesh _tMesh_critDmg;

        [SerializeField]
        private TextMesh _tMesh_critCh;



        #endregion

        #region PRIVATE VARS

        #endregion


        #region PUBLIC METHODS

        /// <summary>
        /// base.Init must run first. The in-position is then chosen between the 4:3 and 16:9 values
        /// by GetPosByAspect.
        /// </summary>
        public override void Init(LiniarCommandManager<CommandHelper> linManager)
        {
            base.Init(linManager); 

            Vector3 inPos = GetPosByAspect(_banner.InPos4x3, _banner.InPos16x9);

            // The slide-in animates only the y coordinate, from _banner.OutPos.y to the
            // aspect-dependent in y over 0.45 s with an overshooting ease. x and z stay at OutPos.
            var bannerInCommand = new List<ABaseCommand>()
            {
                new TweenFuncComm.TweenFuncCommand
                (
                    _banner.MovingObect,
                    ()=>
                    {
                        RefreshData();
                    },
                    (val)=>
                    {
                        _banner.MovingObect.transform.localPosition = new Vector3(_banner.OutPos.x, val, _banner.OutPos.z);
                    },
                    ()=>
                    {

                    },
                    _banner.OutPos.y,
                    inPos.y,
                    0.45f,
                    iTween.EaseType.easeOutBack
                )
            };

            // The slide-out feeds 0 to 1 over 0.15 s into a full Vector3 lerp from the in position
            // back to OutPos, so all three axes return.
            var bannerOutCommand = new List<ABaseCommand>()
            {
                new TweenFuncComm.TweenFuncCommand
                (
                    _banner.MovingObect,
                    ()=>
                    {

                    },
                    (val)=>
                    {
                        _banner.MovingObect.transform.localPosition = Vector3.Lerp(inPos, _banner.OutPos, val);
                    },
                    ()=>
                    {

                    },
                    0,
                    1,
                    0.15f,
                    iTween.EaseType.easeOutBack
                )
            };


            CommandsInit(bannerInCommand, bannerOutCommand);
        }

        /// <summary>
        /// Level is not stored but derived from the user's XP through DataUtils.GetLevelDataByXP.
        /// Every other value is read straight from the singleton.
        /// </summary>
        private void RefreshData()
        {
            var firebase = SingletonEMonoBehaviour<FirebaseRDB>.Instance;
            var levelData = DataUtils.GetLevelDataByXP(SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP);

            _tMesh_nickName.text = "Nick Name: " + firebase.UserNickName;
            _tMesh_regID.text = "ID: " + firebase.PositionID;

            _tMesh_level.text = "Level: " + levelData.LevelNumber;

            _tMesh_kills.text = "Kills: " + firebase.KillCount;
            _tMesh_assists.text = "Assists: " + firebase.AssistCount;
            _tMesh_deaths.text = "Deaths: " + firebase.DeathCount;

            _tMesh_raiting.text = "Raiting: " + firebase.Rating;

            // Critical stats come from the UserAttr lookup keyed by PlayerAdditionalAttr and are
            // shown with a percent sign appended.
            _tMesh_critDmg.text = "Critical Damage: " + firebase.UserAttr[PlayerAdditionalAttr.CriticalDamage] + "%";
            _tMesh_critCh.text = "Critcal Chance: " + firebase.UserAttr[PlayerAdditionalAttr.CriticalChance] + "%";
        }

        #endregion


        #region MONO

        void OnEnable()
        {
            
        }

        void OnDisable()
        {
            
        }
        #endregion

        #region EVENT

        #endregion


    }
}
