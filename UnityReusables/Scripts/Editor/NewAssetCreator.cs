/*
 * Holds editor drawers for variable assets plus a shared helper that finds or creates a variable
 * asset by name. The variable drawers and MonoScriptPropertyDrawer add no drawing of their own.
 * They pass straight to the next Odin drawer or to Unity's default field.
 */
using Sirenix.OdinInspector.Editor;
using UnityEditor;
using UnityEngine;
using UnityReusables.ScriptableObjects.Events;
using UnityReusables.ScriptableObjects.Variables;
using UnityReusables.Scripts.Editor;
using UnityReusables.Attributes;
using UnityReusables.Utils;
using UnityReusables.Utils.Extensions;

namespace UnityReusables.Scripts.Editor {
    [CustomPropertyDrawer(typeof(MonoScriptAttribute), false)]
    public class MonoScriptPropertyDrawer : PropertyDrawer {
        public override void OnGUI(Rect position, SerializedProperty property, GUIContent label) {
            // The true flag draws the field's child properties as well.
            EditorGUI.PropertyField(position, property, label, true);
        }
    }

    public abstract class BaseVariableDrawer<T> : OdinValueDrawer<T>
        where T : RegistrableScriptableObject {
        protected Rect rect;

        protected override void DrawPropertyLayout(GUIContent label) {
            CallNextDrawer(label);
        }

        protected T value;

        /// <summary>
        /// Returns the existing asset of type T whose file has the name this method saves it under, so
        /// "Speed" does not match "MaxSpeed".
        /// </summary>
        public static T CreateMyAsset(string name) {
            // The search is limited to assets of type T.
            System.Collections.Generic.List<string> paths = SerializedAssetFinder.FindAssetsOfType_AssetPath(typeof(T), null, null, false);

            foreach (string path in paths) {
                // The expected name is T's full name from Type.ToString, then an underscore and
                // the given name. For example, T printing as Ns.FloatVariable with name Speed
                // matches only Ns.FloatVariable_Speed.
                if (System.IO.Path.GetFileNameWithoutExtension(path) == typeof(T) + "_" + name) {
                    return AssetDatabase.LoadAssetAtPath<T>(path);
                }
            }

            // With no match, a new instance is saved in the fixed _Instances folder under that
            // same file name. A later call with the same name then finds it instead of creating
            // another.
            Object  asset = ScriptableObject.CreateInstance(typeof(T));
            AssetDatabase.CreateAsset(asset, "Assets/ScriptableObjects/Variables/_Instances/" + typeof(T) + "_" + name + ".asset");
            AssetDatabase.SaveAssets();
            AssetDatabase.Refresh();
            return (T)asset;
        }
    }

    public class BoolVariableDrawer : BaseVariableDrawer<BoolVariable> {
        protected override void DrawPropertyLayout(GUIContent label) {
            this.CallNextDrawer(label);
        }
    }

    public class FloatVariableDrawer : BaseVariableDrawer<FloatVariable> {
        protected override void DrawPropertyLayout(GUIContent label) {
            this.CallNextDrawer(label);
        }
    }

    public class IntVariableDrawer : BaseVariableDrawer<IntVariable> {
        protected override void DrawPropertyLayout(GUIContent label) {
            this.CallNextDrawer(label);
        }
    }
}
