#if UNITY_EDITOR
using UnityEditor;
using Sirenix.OdinInspector.Editor;
#endif
using UnityEngine;
using System;


[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class TagDropdownAttribute : Attribute
{
    public TagDropdownAttribute()
    {
    }
}

#if UNITY_EDITOR
public sealed class TagDropdownAttributeDrawer : OdinAttributeDrawer<TagDropdownAttribute, string>
{
    protected override void DrawPropertyLayout(GUIContent label)
    {
        this.ValueEntry.SmartValue = UnityEditor.EditorGUILayout.TagField(label ?? GUIContent.none, this.ValueEntry.SmartValue);
    }
}
#endif
