/*
 * Shows loading messages from the game event stream in a UI text field while the component is
 * enabled. The number of parameters decides what a message does: one string replaces the main
 * text, while a string plus an int either marks a failure or adds a suffix after the main text.
 */
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using UnityEngine;
using UnityEngine.UI;

public class LoaderInfo : MonoBehaviour
{
    [SerializeField]
    private Text _infoTField;

    private string _infoMain = "loading...";

    private void OnEnable()
    {
        // Resetting here means each re-enable starts from the default text rather than from the
        // last message shown.
        _infoMain = "loading...";
        _infoTField.text = _infoMain;

        GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_UI_LoadingInfo, OnStreamEvent);
    }

    private void OnDisable()
    {
        GameStream<DispatchedType>.RemoveEventListener(DispatchedType.Global_UI_LoadingInfo, OnStreamEvent);
    }

    private void OnStreamEvent(eSavca.EventSystem.BaseEvent e)
    {
        Pack pack = (Pack)((eSavca.EventSystem.Streams.StreamEvent)e).Data;
        DispatchedType type = (DispatchedType)e.Type;

        switch (type)
        {
            case DispatchedType.Global_UI_LoadingInfo:
                {
                    if (((object[])pack.Parameters).Length > 1)
                    {
                        int opType = (int)((object[])pack.Parameters)[1];
                        if (opType == 0)
                        {
                            _infoMain = (string)((object[])pack.Parameters)[0];
                            _infoTField.text = _infoMain;
                            _infoTField.text += "\nFAIL !!!";
                        }
                        // Kind 1, which SimpleTask_Manager sends with its list of remaining tasks,
                        // keeps the main text and adds the extra text in parentheses, e.g.
                        // "Loading: 40% (net)".
                        if (opType == 1)
                        {
                            _infoTField.text = _infoMain + " (" + (string)((object[])pack.Parameters)[0] + ")";
                        }
                    }
                    else
                    {
                        _infoMain = (string)((object[])pack.Parameters)[0];
                        _infoTField.text = _infoMain;
                    }
                }
                break;
        }
    }
}
