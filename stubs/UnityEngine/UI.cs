// Stand-in for the Unity engine's UI (UnityEngine.UI): widgets that keep their state; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        private float fill = 1f;

        public Sprite sprite;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }

        // Nothing to size without pictures.
        public void SetNativeSize()
        {
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool on = true;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // Toggles of one group: turning one on turns the others off; the last one on stays on.
        public ToggleGroup group;

        // Setting it fires onValueChanged only when the value changes.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value || (!value && group != null && !group.allowSwitchOff && !group.Toggles.Exists(t => t != this && t.on)))
                {
                    return;
                }
                on = value;
                if (value && group != null)
                {
                    group.Toggles.FindAll(t => t != this).ForEach(t => t.isOn = false);
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;

        // The stand-in keeps the group's toggles here; the content adds them.
        public List<Toggle> Toggles = new List<Toggle>();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float min;
        private float max = 1f;
        private float current;

        public SliderEvent onValueChanged = new SliderEvent();

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                Set(current);
            }
        }

        // Clamped to minValue..maxValue; fires onValueChanged when it changes.
        public float value
        {
            get => current;
            set => Set(value);
        }

        private void Set(float input)
        {
            float v = Mathf.Clamp(input, min, max);
            if (v == current)
            {
                return;
            }
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        // There is no renderer, so nothing is ever hit.
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }

    public class Canvas : Behaviour
    {
    }
}
