// Stand-in for the game engine's UI (Canvas, TextAnchor, UnityEngine.Events, UnityEngine.UI): canvases,
// images, texts, buttons, sliders and scroll views as the project's scripts use them. Nothing is drawn;
// the elements keep their state. Written from the callers, not from the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        LowerLeft, LowerCenter, LowerRight
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A UI element; it always sits on a RectTransform.</summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
        public TextAnchor alignment;
    }

    public class Button : Behaviour
    {
        [SerializeField] Image m_Image;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The Image set here, else the one on the button's object.</summary>
        public Image image
        {
            get { return m_Image != null ? m_Image : GetComponent<Image>(); }
            set { m_Image = value; }
        }

        public class ButtonClickedEvent : Events.UnityEvent { }
    }

    public class Slider : Behaviour
    {
        public float value;
        public SliderEvent onValueChanged = new SliderEvent();

        public class SliderEvent : Events.UnityEvent<float> { }
    }

    public class ScrollRect : Behaviour
    {
        public bool vertical = true;
    }
}
