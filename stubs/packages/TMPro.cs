// Stand-in for TextMesh Pro (TMPro): TextMeshProUGUI, TMP_InputField and TMP_Dropdown with
// OptionData, keeping their values as the package does; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }
        public bool richText = true;
        public float fontSize = 36f;
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        [SerializeField] string m_Text = "";
        public string text
        {
            get => m_Text;
            set { value ??= ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
        }
        /// <summary>
        /// Only selects the field here; in TextMesh Pro it also puts the field into editing mode
        /// with a caret.
        /// </summary>
        public void ActivateInputField() => Select();
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public TMP_Text captionText;
        [SerializeField] int m_Value;
        public int value
        {
            get => m_Value;
            set
            {
                value = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (m_Value == value) return;
                m_Value = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }
        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = options.Count > m_Value ? options[m_Value].text : "";
        }
    }
}
