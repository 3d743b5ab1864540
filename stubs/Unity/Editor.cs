// Stand-in for the Unity editor (UnityEditor and its Events, Callbacks and iOS.Xcode namespaces): inspectors,
// drawers, windows and menu items run as the editor runs them; the asset database is in memory; the plist
// document hands on to the plist-cil package, which reads and writes real Info.plist files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Sirenix.OdinInspector.Editor;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityEditor {
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CustomEditor : Attribute {
        public readonly Type inspectedType;
        public readonly bool editorForChildClasses;

        public CustomEditor(Type inspectedType, bool editorForChildClasses) {
            this.inspectedType = inspectedType;
            this.editorForChildClasses = editorForChildClasses;
        }
    }

    public sealed class CanEditMultipleObjects : Attribute { }

    public sealed class CustomPropertyDrawer : Attribute {
        public CustomPropertyDrawer(Type type, bool useForChildren) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MenuItem : Attribute {
        public readonly string menuItem;
        /// <summary>
        /// isValidateFunction and priority are ignored, so a validate method sharing the path may
        /// be the one ExecuteMenuItem runs; Unity runs only the menu function.
        /// </summary>
        public MenuItem(string itemName, bool isValidateFunction, int priority) { menuItem = itemName; }
    }

    public abstract class Editor : ScriptableObject {
        public Object target;
        public SerializedObject serializedObject;
        public abstract void OnInspectorGUI();

        /// <summary>Makes the [CustomEditor] editor of the target's type (Odin's editor when none) and enables it.</summary>
        public static Editor CreateEditor(Object target) {
            Type targetType = target.GetType();
            Type editorType = Host.Types()
                .Select(t => (type: t, attribute: t.GetCustomAttribute<CustomEditor>(false)))
                .Where(e => e.attribute != null && (e.attribute.inspectedType == targetType
                    || e.attribute.editorForChildClasses && e.attribute.inspectedType.IsAssignableFrom(targetType)))
                .OrderBy(e => e.attribute.inspectedType == targetType ? 0 : 1)
                .Select(e => e.type).FirstOrDefault() ?? typeof(OdinEditor);
            var editor = (Editor)Activator.CreateInstance(editorType);
            editor.target = target;
            editor.serializedObject = new SerializedObject(target);
            Host.Call(editor, "OnEnable");
            return editor;
        }
    }

    public class SerializedObject {
        public readonly Object targetObject;
        public SerializedObject(Object targetObject) { this.targetObject = targetObject; }

        /// <summary>Fields are read live from the target, so there is nothing to bring up to date.</summary>
        public void Update() { }

        /// <summary>
        /// Always returns a property, even for a path the target lacks; Unity returns null there.
        /// </summary>
        public SerializedProperty FindProperty(string propertyPath) => new() { propertyPath = propertyPath };
    }

    public class SerializedProperty {
        public string propertyPath;
    }

    public abstract class PropertyDrawer {
        public abstract void OnGUI(Rect position, SerializedProperty property, GUIContent label);
    }

    public static class EditorGUI {
        public static void PropertyField(Rect position, SerializedProperty property, GUIContent label, bool includeChildren) =>
            Host.Drawn.Add("PropertyField " + property.propertyPath + (includeChildren ? " with children" : ""));

        public static GUIContent BeginProperty(Rect totalPosition, GUIContent label, SerializedProperty property) {
            Host.OpenProperties.Push(property);
            return label;
        }

        public static void EndProperty() => Host.OpenProperties.Pop();

        public static Rect PrefixLabel(Rect totalPosition, GUIContent label) {
            Host.Drawn.Add("Label " + label.text);
            return totalPosition;
        }

        public static void DrawRect(Rect rect, Color color) => Host.Drawn.Add("Rect " + color);
    }

    public static class EditorGUILayout {
        public static Rect GetControlRect() => new(0, 0, 0, EditorGUIUtility.singleLineHeight);

        public static Enum EnumPopup(GUIContent label, Enum selected, params GUILayoutOption[] options) {
            Host.Drawn.Add("Popup " + selected);
            return Host.TakeChoice(selected);
        }

        public static string TagField(GUIContent label, string tag) {
            Host.Drawn.Add("TagField " + label.text + " = " + tag);
            return Host.TakeChoice(tag);
        }

        public static void LabelField(string label, string label2) => Host.Drawn.Add("Label " + label + " = " + label2);
    }

    public static class EditorGUIUtility {
        public static float singleLineHeight = 18;
        public static Texture2D whiteTexture = new();
    }

    public class EditorWindow : ScriptableObject {
        public GUIContent titleContent = GUIContent.none;

        /// <summary>Reuses the open window of that type, else opens one.</summary>
        public static EditorWindow GetWindow(Type windowType, bool utility, string title) {
            EditorWindow window = Host.Windows.FirstOrDefault(windowType.IsInstanceOfType);
            if (window == null) {
                window = (EditorWindow)CreateInstance(windowType);
                Host.Windows.Add(window);
                Host.Print("Open window " + title);
            }
            window.titleContent = new GUIContent(title);
            return window;
        }

        public static bool HasOpenInstances<T>() where T : EditorWindow => Host.Windows.OfType<T>().Any();
    }

    public static class EditorApplication {
        /// <summary>Runs the [MenuItem] method of that path; false when there is none.</summary>
        public static bool ExecuteMenuItem(string menuItemPath) {
            MethodInfo method = Host.Types().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .FirstOrDefault(m => m.GetCustomAttribute<MenuItem>()?.menuItem == menuItemPath);
            method?.Invoke(null, null);
            return method != null;
        }
    }

    public static class Help {
        public static void BrowseURL(string url) => Host.Print("Open URL " + url);
    }

    public class MaterialEditor { }

    public class MaterialProperty { }

    public abstract class ShaderGUI {
        public abstract void OnGUI(MaterialEditor materialEditor, MaterialProperty[] properties);
    }

    public enum BuildTarget { iOS, Android }

    /// <summary>Assets kept in memory, keyed by path.</summary>
    public static class AssetDatabase {
        private static readonly Dictionary<string, Object> Assets = new();
        private static readonly Dictionary<string, string> Paths = new();

        public static T LoadAssetAtPath<T>(string assetPath) where T : Object =>
            Assets.TryGetValue(assetPath, out Object asset) ? asset as T : null;

        public static void CreateAsset(Object asset, string path) {
            asset.name = Path.GetFileNameWithoutExtension(path);
            Assets[path] = asset;
            Paths[Guid.NewGuid().ToString("N")] = path;
        }

        /// <summary>Assets live in memory only, so saving and refreshing have nothing to write or read.</summary>
        public static void SaveAssets() { }

        public static void Refresh() { }

        /// <summary>Filter words: "t:Type" matches the asset's type or a base type; other words, the file name.</summary>
        public static string[] FindAssets(string filter, string[] searchInFolders) {
            string[] words = filter.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return Paths.Where(p => searchInFolders == null || searchInFolders.Any(f => p.Value.StartsWith(f + "/")))
                .Where(p => words.All(w => w.StartsWith("t:")
                    ? TypeNames(Assets[p.Value].GetType()).Contains(w[2..])
                    : Path.GetFileName(p.Value).Contains(w, StringComparison.OrdinalIgnoreCase)))
                .Select(p => p.Key).ToArray();
        }

        public static string GUIDToAssetPath(string guid) => Paths.GetValueOrDefault(guid, "");

        private static IEnumerable<string> TypeNames(Type type) {
            for (; type != null; type = type.BaseType) yield return type.Name;
        }

        internal static void Clear() {
            Assets.Clear();
            Paths.Clear();
        }
    }
}

namespace UnityEditor.Events {
    using UnityEngine.Events;

    public static class UnityEventTools {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.persistent.Add(call);
        public static void RemovePersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.persistent.RemoveAll(c => c.Equals(call));
    }
}

namespace UnityEditor.Callbacks {
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PostProcessBuildAttribute : Attribute {
        public PostProcessBuildAttribute(int callbackOrder) { }
    }
}

namespace UnityEditor.iOS.Xcode {
    using Claunia.PropertyList;

    public class PlistDocument {
        public PlistElementDict root = new(new NSDictionary());
        public void ReadFromFile(string path) => root = new PlistElementDict((NSDictionary)PropertyListParser.Parse(path));
        public void WriteToFile(string path) => PropertyListParser.SaveAsXml(root.dict, new FileInfo(path));
    }

    public class PlistElementDict {
        internal readonly NSDictionary dict;
        internal PlistElementDict(NSDictionary dict) { this.dict = dict; }
        public void SetBoolean(string key, bool val) => dict[key] = new NSNumber(val);
        public void SetString(string key, string val) => dict[key] = new NSString(val);
    }
}
