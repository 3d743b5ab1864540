using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class EventTargetSelector {
    /// <summary>
    /// Opens a method picker at the position, listing the public void methods of the scene's
    /// components that take at most two parameters, none by reference, and hands the confirmed pick
    /// to onPick.
    /// </summary>
    public static void Show(Vector2 position, Action<DelegateInfo> onPick) {
        var methods = Object.FindObjectsOfType<Component>().SelectMany(component => component.GetType()
            .GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(method => method.ReturnType == typeof(void) && !method.IsSpecialName && !method.ContainsGenericParameters && method.GetParameters() is { Length: <= 2 } parameters
                && !parameters.Any(parameter => parameter.ParameterType.IsByRef))
            .Select(method => new DelegateInfo { Target = component, Method = method }));

        var selector = new MethodSelector(methods);
        selector.SelectionConfirmed += picks => onPick(picks.First());
        selector.ShowInPopup(position);
    }
}
