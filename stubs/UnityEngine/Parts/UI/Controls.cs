// Stand-in for the Unity engine: UI controls (Image, Text, Button, Toggle, InputField, Dropdown); they hold values, and their events really call their listeners.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        float fill = 1f;
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public TextAnchor alignment { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        Image assignedImage;
        public bool interactable { get; set; } = true;
        // The image the control tints; the one on its own object unless another was assigned.
        public Image image { get { return assignedImage != null ? assignedImage : GetComponent<Image>(); } set { assignedImage = value; } }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        // Setting a new value raises onValueChanged, as the engine does.
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public int value { get; set; }

        public void ClearOptions() { options.Clear(); value = 0; }
        public void AddOptions(List<string> options) { foreach (string s in options) this.options.Add(new OptionData(s)); }
    }
}
