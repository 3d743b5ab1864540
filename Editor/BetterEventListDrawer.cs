#if UNITY_EDITOR
using UnityEditor;
using Sirenix.OdinInspector.Editor;
using Sirenix.Utilities;
using Sirenix.Utilities.Editor;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;


    public class BetterEventListDrawer : OdinValueDrawer<BetterEvent> {
        protected override void DrawPropertyLayout(GUIContent label) {
            Rect rect = EditorGUILayout.GetControlRect();

            label = EditorGUI.BeginProperty(rect, label, this.ValueEntry.Property.Tree.UnitySerializedObject.FindProperty(this.ValueEntry.Property.UnityPropertyPath));

            if (label != null) {
                rect = EditorGUI.PrefixLabel(rect, label);
            }

            SirenixEditorGUI.BeginIndentedVertical();


            BetterEvent betterEvent = ValueEntry.SmartValue;

            for (int i = 0; i < betterEvent.value.Count; i++) {
                BetterEventEntry entry = betterEvent.value[i];
                entry.unityEvent ??= new UnityEvent();

                InspectorProperty listElementProperty = ValueEntry.Property.Tree.GetPropertyAtUnityPath(ValueEntry.Property.UnityPropertyPath + ".value.Array.data[" + i + "]");

                if (listElementProperty != null) {
                    listElementProperty.Draw();
                }
            }

            DivideLine();

            if (GUILayout.Button("+")) {
                ValueEntry.SmartValue.value.Add(new BetterEventEntry());
                this.ValueEntry.ApplyChanges();
            }


            SirenixEditorGUI.EndIndentedVertical();
            EditorGUI.EndProperty();
        }

        private void DivideLine() {
            GUIStyle style = new();
            style.normal.background = EditorGUIUtility.whiteTexture;
            Rect lineRect = GUILayoutUtility.GetRect(10, 1, style);
            EditorGUI.DrawRect(lineRect, new Color(255 / 255.0f, 54 / 255.0f, 54 / 255.0f, 0.5f));
        }
    }
#endif
