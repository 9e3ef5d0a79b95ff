/*
 * Base modal window that scales in from 0 to 1 with an ease-out-back tween when opened. It keeps
 * an OK action, a callback that removes the dark screen, and an optional data pack for subclasses.
 * OK dispatches a close event through the game stream, which UIModalManager routes back into
 * OnCancel with the same bool, and then runs the OK action. OnCancel runs the dark-screen callback
 * if asked, clears the pack and hides the window.
 */
using System;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using UnityEngine;

namespace GameplayCore.UI.Core
{
    public class UIModalWindow : MonoBehaviour
    {
        private System.Action _onOkAction;
        private System.Action _darkScreenOff;
        protected System.Nullable<Pack> DataPack;


        public UIModalWindow()
        {
            }
        public virtual void Init()
        {
        } 

        public virtual void OpenWindow(Action actionOnOk, Action blockScreenOff, Pack? data = null)
        {
            this._darkScreenOff = blockScreenOff;
            this.DataPack = data;
            // The one-argument overload stores only the OK action, so called on its own it leaves
            // the previous dark-screen callback and pack in place.
            OpenWindow(actionOnOk);
        }

        public virtual void OpenWindow(Action actionOnOk)
        {
            this._onOkAction = actionOnOk;
            var rectTr = GetComponent<RectTransform>();
            rectTr.localScale = Vector3.zero;
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "onupdate", (Action<object>)((object xxx) =>
            {
                rectTr.localScale = Vector3.one * (float) xxx;
            })));
        }

        public virtual void OnOk()
        {
            CloseWindow(true);
            _onOkAction();
        }

        public virtual void OnOk(bool totalClose)
        {
            // With totalClose false, OnCancel skips the dark-screen callback, leaving the dark
            // screen and blocker visible after this window hides.
            CloseWindow(totalClose);
            _onOkAction();
        }

        public virtual void OnCancel(bool totalClose = true)
        {
            // _darkScreenOff is null if the window was only ever opened through the one-argument
            // overload.
            if (totalClose && _darkScreenOff != null)
                _darkScreenOff();
            DataPack = null;
            gameObject.SetActive(false);
        }

        private void CloseWindow(bool totalClose = false)
        {
            GameStream<DispatchedType>.DispatchEvent(DispatchedType.UI_ModalWindow_Close,
                    new Pack {Parameters = new object[] {totalClose}});
        }
    }
}
