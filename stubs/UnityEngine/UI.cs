// Stand-in for the Unity engine: the UI components and events the game's scripts use, without drawing.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.EventSystems
{
    // UI components live on objects with a RectTransform.
    public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    // The stand-in has one scene, built by the host; nothing here loads another.
    public static class SceneManager { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        internal override string Describe() { return color.Equals(Color.white) ? null : color.ToString(); }
    }

    public class Text : Graphic
    {
        public string text = "";
        internal override string Describe() { return "\"" + text + "\""; }
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
        internal override string Describe()
        {
            string s = fillAmount == 1 ? null : "fill " + fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            string c = base.Describe();
            return s == null ? c : c == null ? s : s + " " + c;
        }
    }

    public class Button : UIBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        internal override string Describe() { return "button"; }
    }

    public class Toggle : UIBehaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn
        {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
        internal override string Describe() { return "toggle " + (on ? "on" : "off"); }
    }

    public class Slider : UIBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float min, max = 1, current;
        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public float value { get { return current; } set { Set(value); } }
        void Set(float v)
        {
            v = Mathf.Clamp(v, min, max);
            if (v == current) return;
            current = v;
            onValueChanged.Invoke(v);
        }
        internal override string Describe() { return "slider " + current.ToString("0.##", CultureInfo.InvariantCulture) + " of " + min + ".." + max; }
    }

    public class InputField : UIBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        /// <summary>
        /// A plain field here, so setting it raises nothing, while Unity's InputField.text setter
        /// raises onValueChanged.
        /// </summary>
        public string text = "";
        internal override string Describe() { return "input \"" + text + "\"" + (enabled ? "" : " (disabled)"); }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        internal override string Describe() { return content == null ? null : "scrolls " + content.name; }
    }
}
