/*
 * Shows a scrollable log console on screen. Awake hooks Application.logMessageReceived, HandleLog
 * turns each Error, Log or Exception entry into a message in _messages, and OnGUI draws the list
 * on every GUI pass. Errors and exceptions start collapsed as a title button that shows the body
 * when pressed, while plain logs are always shown in full. A new entry makes the view jump to the
 * bottom, and a Clear Log button above the list empties it. Warnings and asserts are not recorded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Mobile.Utils.Mono
{
    class ErrorLog : MonoBehaviour
    {
        /// <summary>
        /// Common shape of both message kinds, so one list can hold them. OnGUI tells them apart by
        /// their concrete type to pick the log or error styles.
        /// </summary>
        private interface IMessage
        {
            string Title { get; set; }
            string Message { get; set; }
            bool ExpandButtonActive { get; set; }
        }

        /// <summary>
        /// Must provide the four styles Awake looks up by name.
        /// </summary>
        public GUISkin MySkin;
        private struct ErrorMessage : IMessage
        {
            public ErrorMessage(string title, string message, bool hideBody)
                : this()
            {
                Title = title;
                Message = message;
                // The hideBody argument sets ExpandButtonActive, so true means the body starts
                // hidden behind a button.
                ExpandButtonActive = hideBody;
            }

            public string Message { get; set; }

            public bool ExpandButtonActive { get; set; }

            public string Title { get; set; }
        }

        private struct LogMessage : IMessage
        {
            public LogMessage(string title, string message, bool hideBody)
                : this()
            {
                Title = title;
                Message = message;
                ExpandButtonActive = hideBody;
            }

            public string Title { get; set; }

            public string Message { get; set; }

            public bool ExpandButtonActive { get; set; }
        }

        /// <summary>
        /// Captured once in Start, so the console area does not follow later changes in screen
        /// size.
        /// </summary>
        private float _screenWidth;
        private float _screenHeight;

        private Vector2 _scrollPos = Vector2.zero;
        /// <summary>
        /// Set by HandleLog and cleared by the next OnGUI pass, which scrolls to the newest entry.
        /// </summary>
        private bool _newAdd;
        private GUIStyle _titleStyle;
        private GUIStyle _titleLogStyle;
        private GUIStyle _messStyle;
        private GUIStyle _messLogStyle;
        private readonly List<IMessage> _messages = new List<IMessage>();

        void Awake()
        {
            _messStyle = MySkin.GetStyle("ErrorMess");
            _titleStyle = MySkin.GetStyle("ErrorTitle");
            _messLogStyle = MySkin.GetStyle("LogMess");
            _titleLogStyle = MySkin.GetStyle("LogTitle");
            Application.logMessageReceived += HandleLog;
        }

        void Start()
        {
            _screenWidth = Screen.width;
            _screenHeight = Screen.height;
        }

        void HandleLog(string logString, string stackTrace, LogType type)
        {
            _newAdd = true;
            switch (type)
            {
                case LogType.Error:
                    {
                        // For errors, the body holds the log text followed by the stack trace.
                        _messages.Add(new ErrorMessage("Error:", logString + "\nStack Trace:" + stackTrace, true));
                        break;
                    }
                case LogType.Log:
                    {
                        _messages.Add(new LogMessage("Log:", logString, false));
                        break;
                    }
                case LogType.Exception:
                    // For exceptions, the log text becomes the button title and the body holds
                    // only the stack trace.
                    _messages.Add(new ErrorMessage(logString, "\nStack Trace:" + stackTrace, true));
                    break;
            }
        }

        void OnGUI()
        {

            GUI.skin = MySkin;

            // Starts 25 pixels down so the Clear Log button, drawn at y 2 with height 23, sits
            // above the list.
            GUILayout.BeginArea(new Rect(0, 25, _screenWidth, _screenHeight - 25));

            _scrollPos = GUILayout.BeginScrollView(_scrollPos);
            foreach (var message in _messages)
            {
                if (!message.ExpandButtonActive)
                {
                    GUILayout.BeginHorizontal();
                    GUILayout.Box(message.Title, message is LogMessage ? _titleLogStyle : _titleStyle);
                    GUILayout.EndHorizontal();
                    GUILayout.Space(0);
                    GUILayout.BeginHorizontal();
                    GUILayout.Box(message.Message, message is LogMessage ? _messLogStyle : _messStyle);
                    GUILayout.EndHorizontal();
                }
                else if (GUILayout.Button(message.Title, message is LogMessage ? _titleLogStyle : _titleStyle, GUILayout.ExpandWidth(false)))
                {
                    // The structs are stored boxed in a list of the interface type. Setting the
                    // property through the loop variable therefore changes the stored entry, and
                    // it stays expanded on later passes.
                    message.ExpandButtonActive = false;
                }
                GUILayout.Space(10);
            }
            GUILayout.EndScrollView();

            if (_newAdd)
            {
                _newAdd = false;
                // The scroll view clamps the position to its content, so infinity lands at the
                // bottom.
                _scrollPos.y = Mathf.Infinity;
            }

            GUILayout.EndArea();

            if (_messages.Count > 0)
            {
                if (GUI.Button(new Rect(2, 2, 74, 23), "Clear Log"))
                {
                    _messages.Clear();
                }
            }

        }
    }
}
