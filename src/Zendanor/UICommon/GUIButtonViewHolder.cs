/*
 * Wraps a button that has a tk2dTextMesh child. It buffers label text set before Awake and, on
 * click, plays the shared GUI click sound before invoking OnClick subscribers.
 */
using Zendanor;
using CytaVan.Core;

namespace Zendanor.UICommon
{
    public class GUIButtonViewHolder : UnityEngine.MonoBehaviour
    {
        public delegate void OnClickEvent();
        public OnClickEvent OnClick;

        private string _text;
        public string Text {
            get {
                return textLabel.text;
            }
            set
            {
                // Cached so that text assigned before Awake, while textLabel is still null, is
                // applied once Awake finds the label.
                _text =  value;
                if (textLabel != null)
                {
                    textLabel.text = value;
                }
            }
        }

        private tk2dTextMesh textLabel;

        public void Awake()
        {
            textLabel = GetComponentInChildren<tk2dTextMesh>();
            if (!string.IsNullOrEmpty(_text))
            {
                textLabel.text = _text;
            }
        }

        public void OnClickMy()
        {
            // The sound plays even when OnClick has no subscribers.
            MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
            if (OnClick != null)
            {
                OnClick();
            }
        }
    }
}
