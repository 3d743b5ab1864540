using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class EventTargetSelector {
    /// <summary>
    /// Opens a method picker at the position, listing the public void methods of at most two
    /// parameters of the scene's components, and hands the confirmed pick to onPick.
    /// </summary>
    public static void Show(Vector2 position, Action<DelegateInfo> onPick) {
        var methods = Object.FindObjectsOfType<Component>().SelectMany(component => component.GetType()
            .GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(method => method.ReturnType == typeof(void) && !method.IsSpecialName && !method.ContainsGenericParameters && method.GetParameters().Length <= 2)
            .Select(method => new DelegateInfo { Target = component, Method = method }));

        var selector = new MethodSelector(methods);
        selector.SelectionConfirmed += picks => onPick(picks.First());
        selector.ShowInPopup(position);
    }
}
