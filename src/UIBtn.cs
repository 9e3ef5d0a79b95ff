/*
 * Button that reports pointer click, down and up as UI_Btn_Click, UI_Btn_Down and UI_Btn_Up events
 * through DispatchEvent, each only while its Button is interactable. The handlers are virtual so
 * that subclasses can add their own conditions.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using eSavca.Observer;
using eSavca.Observer.Unity;

/// <summary>
/// Простой класс - кнопка для UI, выводит событие при клике.
/// </summary>
public class UIBtn : EMonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    private Button _btn;

    public Button Btn
    {
        get
        {
            // Cached on first use. Every handler reads Btn.interactable, so the GameObject needs a
            // Button component.
            if (_btn == null)
            {
                _btn = GetComponent<Button>();
            }
            return _btn;
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (Btn.interactable)
        {
            DispatchEvent(new ERespond(DispatchedType.UI_Btn_Click, null));
        }
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        if (Btn.interactable)
        {
            DispatchEvent(new ERespond(DispatchedType.UI_Btn_Down, null));
        }   
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (Btn.interactable)
        {
            DispatchEvent(new ERespond(DispatchedType.UI_Btn_Up, null));
        }
    }
}
