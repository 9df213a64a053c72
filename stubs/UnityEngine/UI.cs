// Stand-in for the Unity engine (UnityEngine UI, assets, gizmos, analytics, JSON, attributes, events): plain controls that hold values and fire onValueChanged.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name = "") { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
    }

    public static class RenderSettings
    {
        public static Material skybox = new Material();
        static RenderSettings() { Host.Resetting += () => skybox = new Material(); }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// All the draw calls here do nothing in this stub, whereas Unity draws these shapes in the
        /// Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class Header : Attribute { public Header(string header) { } }
    public sealed class CreateAssetMenu : Attribute { public string fileName, menuName; }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<string> events = new List<string>();
        static Analytics() { Host.Resetting += () => events.Clear(); }
        /// <summary>
        /// Unity sends the event to its analytics service and returns an AnalyticsResult; this stub
        /// returns nothing and only appends the name to events, which Host.Resetting clears.
        /// </summary>
        public static void CustomEvent(string customEventName) => events.Add(customEventName);
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T>
    {
        Action<T> calls;
        public void AddListener(Action<T> call) => calls += call;
        public void Invoke(T arg) => calls?.Invoke(arg);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Toggle : Selectable
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        float min, max = 1f, current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float maxValue { get => max; set { max = value; this.value = current; } }
        public float value
        {
            get => current;
            set { float v = Mathf.Clamp(value, min, max); if (v == current) return; current = v; onValueChanged.Invoke(v); }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text = "") { this.text = text; }
        }

        int current;
        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public int value
        {
            get => current;
            set
            {
                int v = options.Count == 0 ? 0 : Math.Clamp(value, 0, options.Count - 1);
                if (v == current) return;
                current = v;
                RefreshShownValue();
                if (enabled) onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string t in texts) options.Add(new OptionData(t));
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (captionText != null && current < options.Count) captionText.text = options[current].text;
        }
    }
}
