// Stand-in for the host program (the Unity player and editor): the scene, the frame loop, the messages
// Unity sends to scripts, and what the editor shows. example/ and the tests drive the project through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Sirenix.OdinInspector.Editor;
using UnityEditor;

namespace UnityEngine {
    public static class Host {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static string _click;
        private static object _choice;

        public static readonly List<GameObject> Scene = new();
        /// <summary>What the GUI drew, in order.</summary>
        public static readonly List<string> Drawn = new();
        /// <summary>What was logged, played, opened or felt, in order.</summary>
        public static readonly List<string> Log = new();
        public static readonly List<EditorWindow> Windows = new();
        /// <summary>The properties begun by EditorGUI.BeginProperty and not yet ended.</summary>
        public static readonly Stack<SerializedProperty> OpenProperties = new();
        /// <summary>The selector popup that is open, if any.</summary>
        public static OdinMenuTree Popup;

        /// <summary>The next GUILayout.Button with this label returns true, once.</summary>
        public static void Click(string label) => _click = label;

        internal static bool TakeClick(string label) {
            if (_click != label) return false;
            _click = null;
            _choice = null;
            return true;
        }

        /// <summary>The next popup or tag field whose value has this type returns it, once.</summary>
        public static void Choose(object value) => _choice = value;

        internal static T TakeChoice<T>(T given) {
            if (_choice is not T chosen) return given;
            _choice = null;
            return chosen;
        }

        internal static void Print(string line) {
            Console.WriteLine(line);
            Log.Add(line);
        }

        /// <summary>Plays the given time in fixed steps: Start for new components, FixedUpdate, then tweens.</summary>
        public static void Run(float seconds) {
            for (int step = 0; step < Math.Round(seconds / Time.fixedDeltaTime); step++) {
                Component[] live = Scene.ToArray().Where(go => go.activeInHierarchy)
                    .SelectMany(go => go.components.ToArray()).Where(c => c is Behaviour { enabled: true }).ToArray();
                foreach (Component component in live.Where(c => !c.started)) {
                    component.started = true;
                    Call(component, "Start");
                }
                foreach (Component component in live.Where(c => !c.destroyed)) Call(component, "FixedUpdate");
                DG.Tweening.DOTween.Update(Time.fixedDeltaTime);
            }
        }

        /// <summary>Empties the scene, the asset database, the tweens and what was recorded.</summary>
        public static void Reset() {
            foreach (GameObject go in Scene) {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            Scene.Clear();
            Drawn.Clear();
            Log.Clear();
            Windows.Clear();
            OpenProperties.Clear();
            Popup = null;
            _click = null;
            _choice = null;
            AssetDatabase.Clear();
            DG.Tweening.DOTween.Clear();
        }

        /// <summary>Sets a serialized field, private too, as loading a scene or asset does.</summary>
        public static void Set(object target, string field, object value) {
            for (Type type = target.GetType(); type != null; type = type.BaseType) {
                FieldInfo info = type.GetField(field, Members);
                if (info == null) continue;
                info.SetValue(target, value);
                return;
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        internal static void Activate(Component component, bool enable) {
            if (enable && !component.awake) {
                component.awake = true;
                Call(component, "Awake");
            }
            Call(component, enable ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls the most derived method of that name and argument count, if there is one.</summary>
        internal static void Call(object target, string method, params object[] args) {
            for (Type type = target.GetType(); type != null; type = type.BaseType) {
                MethodInfo info = type.GetMethods(Members).FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                if (info == null) continue;
                try {
                    info.Invoke(target, args);
                } catch (TargetInvocationException e) {
                    ExceptionDispatchInfo.Capture(e.InnerException!).Throw();
                }
                return;
            }
        }

        /// <summary>The types of the stand-ins and of the assemblies built on them, where scripts live.</summary>
        internal static IEnumerable<Type> Types() {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null) {
                foreach (AssemblyName reference in entry.GetReferencedAssemblies()) Assembly.Load(reference);
            }
            Assembly stubs = typeof(Host).Assembly;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == stubs || a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name)).SelectMany(a => a.GetTypes());
        }
    }
}
