/*
 * Draws one BetterEventEntry as a call-state popup and a button labelled with the entry's text.
 * Clicking the button opens EventTargetSelector at the mouse. The chosen target and method are
 * stored in the entry, which is then re-registered as its UnityEvent's persistent listener. The
 * entry's own Draw runs below only while it has target info.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Sirenix.OdinInspector;
using Sirenix.OdinInspector.Editor;
using UnityEditor;
using UnityEditor.Events;
using UnityEngine;

public class BetterEventDrawer : OdinValueDrawer<BetterEventEntry> {
    protected override void DrawPropertyLayout(GUIContent label) {
        CallState     callState  = ValueEntry.SmartValue.callState;
        // Read before the button is handled, so the pick callback compares against the method info
        // from when the row was drawn.
        MethodInfo    targetInfo = ValueEntry.SmartValue.GetTargetInfo();
        GUIStyle      style      = new(GUI.skin.button);
        GUILayoutOption[] options = {
            GUILayout.Height(EditorGUIUtility.singleLineHeight), GUILayout.MinWidth(50)
        };

        // Written back on every pass, so a popup change reaches the entry without a button click.
        callState = (CallState)EditorGUILayout.EnumPopup(GUIContent.none, callState, GUILayout.Width(100));

        ValueEntry.SmartValue.callState = callState;

        GUILayout.BeginHorizontal();
        if (GUILayout.Button(ValueEntry.SmartValue.ToString(), style, options)) {
            BetterEventEntry smartValue = ValueEntry.SmartValue;

            Vector2 position = GUIUtility.GUIToScreenPoint(Event.current.mousePosition);
            EventTargetSelector.Show(position, delegateInfo => {
                // A pick that lacks its target or its method leaves the entry unchanged.
                if (delegateInfo.Target == null || delegateInfo.Method == null) {
                    return;
                }

                // Every branch empties the arguments so the argument rows rebuild for the new
                // target. When the string equals "Void ()", the target list is cleared instead of
                // extended.
                if (targetInfo?.ToString() != "Void ()") {
                    if (ValueEntry.SmartValue.target != null) {
                        smartValue.arguments = Array.Empty<object>();
                        // Index points at the slot appended on the next line.
                        smartValue.index     = smartValue.target.Count;
                        smartValue.target.Add(BetterEventEntry.CreateDelegate(delegateInfo));
                    } else {
                        smartValue.arguments = Array.Empty<object>();
                        smartValue.index     = 0;
                        smartValue.target    = new List<object>();
                        smartValue.target.Add(BetterEventEntry.CreateDelegate(delegateInfo));
                    }
                } else {
                    smartValue.arguments = Array.Empty<object>();
                    smartValue.index     = 0;
                    smartValue.target    = null;
                }

                // A pick replaces the entry's persistent listener, so the UnityEvent calls it once.
                UnityEventTools.RemovePersistentListener(smartValue.unityEvent, smartValue.Invoke);
                UnityEventTools.AddPersistentListener(smartValue.unityEvent, smartValue.Invoke);

                ValueEntry.ApplyChanges();
            });
        }

        GUILayout.EndHorizontal();

        if (targetInfo != null) {
            ValueEntry.SmartValue.Draw();
        }
    }
}
