// Stand-ins for UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems: UI components that
// hold their state (sprite, text, interactable, toggle and slider values) with nothing drawn, the
// UnityAction delegates and events, and the pointer handler interfaces.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { m_Listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public bool interactable = true;
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Unlike Unity's Slider, setting minValue here is a plain field write and does not clamp
        /// value again. Raising minValue above the current value leaves value below the minimum
        /// until value or maxValue is next set.
        /// </summary>
        public float minValue;
        float m_MaxValue = 1f;
        float m_Value;

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                m_Value = Mathf.Clamp(m_Value, minValue, m_MaxValue);
            }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, minValue, m_MaxValue); }
        }
    }
}
