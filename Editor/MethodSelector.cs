/*
 * Lists candidate target-and-method pairs in an Odin selector, grouped under one node per target
 * object. It accepts a selection only when at least one pair has both a target and a method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sirenix.OdinInspector;
using Sirenix.OdinInspector.Editor;
using Sirenix.Serialization;
using Sirenix.Utilities.Editor;
using UnityEditor;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class MethodSelector : OdinSelector<DelegateInfo> {
    protected override void DrawSelectionTree() {
        // A pending delayed submit selects every item and auto-confirms, then clears the flag so
        // this happens only once.
        if (this.TriggerDelayedSelectionSubmit) {
            this.SelectionTree.Selection.SelectAll();
            this.TriggerDelayedSelectionSubmit = false;
            this.PerformAutoConfirmIfEnabled();
        }

        if (this.CurrentDrawingConfig.DrawSearchToolbar) {
            this.SelectionTree.DrawSearchToolbar(this.CurrentDrawingConfig.DefaultMenuStyle);
        }

        GUILayout.BeginHorizontal();
        Rect rect = GUILayoutUtility.GetRect(0, 0, GUILayout.ExpandWidth(true));
        // Clamps the divider under the search bar to at most one pixel tall.
        if (rect.height > 1) rect.height = 1f;
        SirenixEditorGUI.DrawSolidRect(rect, SirenixGUIStyles.BorderColor);
        GUILayout.EndHorizontal();

        this.SelectionTree.DrawMenuTree();
    }

    protected override void BuildSelectionTree(OdinMenuTree tree) {
        if (this.UniqueList != null) {
            foreach (DelegateInfo info in this.UniqueList) {
                // If the presentable text is P and the target prints as T, a method Jump lands at
                // "P  (T)/Jump"; the slash nests each method under its target's node.
                string path = MethodSelectorHelper.GetPresentableListViewText(info.Target) + "  (" + info.Target + ")/" + info.Method.Name;

                MethodSelectorHelper.TryAddValue(tree, ref path, new DelegateInfo { Target = info.Target, Method = info.Method });
            }
        }
    }

    public override bool IsValidSelection(IEnumerable<DelegateInfo> collection) => collection.Any(info => info.Target != null && info.Method != null);
}

public struct DelegateInfo {
    public Object     Target;
    public MethodInfo Method;
}
