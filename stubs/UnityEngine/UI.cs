// Stand-in for Unity's UI (UnityEngine.UI): the widgets hold what the scripts set; the host
// prints them and runs the buttons' listeners.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public bool alignByGeometry;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum Origin360 { Bottom, Right, Top, Left }

        public Sprite sprite;
        public Type type;
        public int fillOrigin;
        public float fillAmount = 1;
        /// <summary>
        /// Does nothing in this stub; Unity resizes the image's RectTransform to its sprite's size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}
