using UnityEngine;

namespace UnityReusables.Attributes {
    /// <summary>
    /// Marks a field that the inspector draws with MonoScriptPropertyDrawer, children included.
    /// </summary>
    public class MonoScriptAttribute : PropertyAttribute { }
}
