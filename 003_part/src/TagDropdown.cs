#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System;
using Sirenix.OdinInspector.Editor;


[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class TagDropdownAttribute : Attribute
{
    public TagDropdownAttribute()
    {
    }
}

public sealed class TagDropdownAttributeDrawer : OdinAttributeDrawer<TagDropdownAttribute, string>
{
    protected override void DrawPropertyLayout(GUIContent label)
    {
        this.ValueEntry.SmartValue = UnityEditor.EditorGUILayout.TagField(label ?? GUIContent.none, this.ValueEntry.SmartValue);
    }
}
