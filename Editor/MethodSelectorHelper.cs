using System.Text.RegularExpressions;
using Sirenix.OdinInspector.Editor;
using Object = UnityEngine.Object;

public static class MethodSelectorHelper {
    /// <summary>
    /// The target's type name with its words apart, such as "Player Movements".
    /// </summary>
    public static string GetPresentableListViewText(Object target) {
        return Regex.Replace(target.GetType().Name, "(?<=[a-z0-9])(?=[A-Z])", " ");
    }

    /// <summary>
    /// Adds the item under path, numbering the path when another item already holds it.
    /// </summary>
    public static void TryAddValue(OdinMenuTree tree, ref string path, object value) {
        string taken = path;
        for (int i = 2; tree.GetMenuItem(path) != null; i++) {
            path = taken + " (" + i + ")";
        }

        tree.Add(path, value);
    }
}
