/*
 * Gives the listed listener component types one shared Odin inspector. It hides the script field,
 * and for targets implementing IEventListenerComponent it calls QueryRegistry and draws a Refresh
 * button and a divider above the usual fields. Each subclass only binds this editor to one
 * component type.
 */
using Sirenix.OdinInspector.Editor;
using Sirenix.Utilities;
using Sirenix.Utilities.Editor;
using UnityEditor;
using UnityEngine;
using UnityReusables.ScriptableObjects.Events;
using UnityReusables.ScriptableObjects.Variables;
using UnityReusables.Utils;
using UnityReusables.Utils.Extensions;

public class BasePEventListenerEditor : OdinEditor {
    protected override void OnEnable() {
        base.OnEnable();

        // Set on enable, so the script reference row stays hidden while this editor is alive.
        this.Tree.DrawMonoScriptObjectField = false;
    }

    public override void OnInspectorGUI() {
        
        if (target == null) {
            return;
        }
        
        serializedObject.Update();

        if (target is IEventListenerComponent component) {
            // Runs on every inspector pass, not only on Refresh, so the registry is queried each
            // time the inspector draws.
            component.QueryRegistry();

            if (GUILayout.Button("Refresh")) {
                component.QueryRegistry();
            }

            SirenixEditorGUI.HorizontalLineSplitter();
        }

        base.OnInspectorGUI();
    }
}

/// <summary>
/// The true flag also applies this editor to subclasses of the component type.
/// </summary>
[CustomEditor(typeof(BoolPEventListenerComponent), true)]
[CanEditMultipleObjects]
public class BoolPEventListenerEditor : BasePEventListenerEditor { }

[CustomEditor(typeof(GameObjectPEventListenerComponent), true)]
[CanEditMultipleObjects]
public class GameObjectPEventListenerEditor : BasePEventListenerEditor { }

[CustomEditor(typeof(IntPEventListenerComponent), true)]
[CanEditMultipleObjects]
public class IntPEventListenerEditor : BasePEventListenerEditor { }

[CustomEditor(typeof(StringPEventListenerComponent), true)]
[CanEditMultipleObjects]
public class StringPEventListenerEditor : BasePEventListenerEditor { }

[CustomEditor(typeof(TransformPEventListenerComponent), true)]
[CanEditMultipleObjects]
public class TransformPEventListenerEditor : BasePEventListenerEditor { }

[CustomEditor(typeof(Vector3PEventListenerComponent), true)]
[CanEditMultipleObjects]
public class Vector3PEventListenerEditor : BasePEventListenerEditor { }
