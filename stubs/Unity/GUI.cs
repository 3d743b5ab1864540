// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.UI): immediate-mode GUI
// records what it draws on Host.Drawn, and a button returns true once when Host.Click named it.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class GUIContent {
        public static GUIContent none => new("");
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    public class GUILayoutOption { }

    public class GUIStyleState {
        public Texture2D background;
    }

    public class GUIStyle {
        public GUIStyleState normal = new();
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal.background = other.normal.background; }
    }

    public class GUISkin {
        public GUIStyle button = new();
    }

    public static class GUI {
        public static GUISkin skin = new();
    }

    public static class GUILayout {
        public static bool Button(string text, params GUILayoutOption[] options) {
            Host.Drawn.Add("Button " + text);
            return Host.TakeClick(text);
        }

        /// <summary>
        /// The style argument is ignored in this stub, unlike Unity, which draws the button with
        /// that style.
        /// </summary>
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => Button(text, options);
        /// <summary>
        /// These layout options carry nothing in this stub; in Unity they fix or limit the size of
        /// the element.
        /// </summary>
        public static GUILayoutOption Width(float width) => new();
        public static GUILayoutOption Height(float height) => new();
        public static GUILayoutOption MinWidth(float width) => new();
        public static GUILayoutOption ExpandWidth(bool expand) => new();
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }

    public static class GUILayoutUtility {
        /// <summary>
        /// The rect always starts at the origin in this stub; Unity places the reserved space
        /// within the current layout.
        /// </summary>
        public static Rect GetRect(float width, float height, GUIStyle style) => new(0, 0, width, height);
        public static Rect GetRect(float width, float height, params GUILayoutOption[] options) => new(0, 0, width, height);
    }

    public static class GUIUtility {
        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) => guiPoint;
    }

    public class Event {
        public static Event current = new();
        public Vector2 mousePosition;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Persistent listeners (set in the editor) run first, then those added at run time.</summary>
    public class UnityEvent {
        internal readonly List<UnityAction> persistent = new();
        private readonly List<UnityAction> _listeners = new();
        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);

        public void Invoke() {
            foreach (UnityAction call in persistent.ToArray()) call();
            foreach (UnityAction call in _listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T0> {
        private readonly List<UnityAction<T0>> _listeners = new();
        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

        public void Invoke(T0 arg0) {
            foreach (UnityAction<T0> call in _listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI {
    public class Button : MonoBehaviour {
        public Events.UnityEvent onClick = new();
        public bool interactable = true;
    }

    public class Toggle : MonoBehaviour {
        public bool isOn;
    }

    public class Image : MonoBehaviour {
        public Color color = Color.white;
    }
}
