/*
 * Card selector submenu that wraps the swipe system in open and close animations. Opening first
 * resets the swipe system: its camera goes to the start, the wagon index to 0, and the current
 * state is told the menu opened. It then slides the train panels in. Closing slides the panels out
 * and then unfocuses the current wagon.
 */
using UnityEngine;
using System.Collections.Generic;
using MainMenu.Submenu.CORE;
using eSavca.Command.Liniar;
using Utils.Command;
using eSavca.Command;

namespace MainMenu.Submenu.Cards
{
    public class CardsSelectorSubMenu : ASubmenu
    {
        #region INSP

        [SerializeField]
        private AnimStruct _trainPanels;

        [SerializeField]
        private MainMenu.Submenu.Cards.SwipeSystem.UISwipeSystem _swipeSys;
        #endregion

        #region PUBLIC METHODS

        public override void Init(LiniarCommandManager<CommandHelper> linManager)
        {
            base.Init(linManager);

            // The swipe system builds its state machine here, before any command can call
            // ResetData or OnOpen on it.
            _swipeSys.Init();


            Vector3 inPosTrain = GetPosByAspect(_trainPanels.InPos4x3, _trainPanels.InPos16x9);

            // The first command has zero duration and only uses its last callback, so it acts as a
            // reset step listed ahead of the panel slide.
            var trainInCommand = new List<ABaseCommand>()
            {
                new TweenFuncComm.TweenFuncCommand
                (
                    _swipeSys.gameObject,
                    ()=>
                    {

                    },
                    (val)=>
                    {
                        
                    },
                    ()=>
                    {
                        // The camera x is set to 0 while ResetData sets the index to 0. OnOpen
                        // then lets the current state react, which takes Neutral to Idle on the
                        // first open.
                        _swipeSys.ViewCamera.transform.position = new Vector3(0, 0, -90);
                        _swipeSys.ResetData();
                        _swipeSys.OnOpen();
                    },
                    0,
                    0,
                    0,
                    iTween.EaseType.linear
                ),
            
                new TweenFuncComm.TweenFuncCommand
                (
                    _trainPanels.MovingObect,
                    ()=>
                    {

                    },
                    (val)=>
                    {
                        _trainPanels.MovingObect.transform.localPosition = new Vector3(_trainPanels.OutPos.x, val, _trainPanels.OutPos.z);
                    },
                    ()=>
                    {

                    },
                    _trainPanels.OutPos.y,
                    inPosTrain.y,
                    0.45f,
                    iTween.EaseType.easeOutBack
                )
            };

            var trainOutCommand = new List<ABaseCommand>()
            {
                new TweenFuncComm.TweenFuncCommand
                (
                    _trainPanels.MovingObect,
                    ()=>
                    {

                    },
                    (val)=>
                    {
                        // The out tween lerps 0 to 1 over 0.15 s from the in position back to
                        // OutPos. Its last callback unfocuses the current wagon through OnClose.
                        _trainPanels.MovingObect.transform.localPosition = Vector3.Lerp(inPosTrain, _trainPanels.OutPos, val);
                    },
                    ()=>
                    {
                        _swipeSys.OnClose();
                    },
                    0,
                    1,
                    0.15f,
                    iTween.EaseType.easeOutBack
                )
            };


            CommandsInit(trainInCommand, trainOutCommand);
        }


        #endregion
    }
}
