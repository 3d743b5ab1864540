using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One call of a BetterEvent: target holds one delegate per pick, whose generic arguments are its
/// method's parameter types, and index is the slot in use.
/// </summary>
[Serializable]
public class BetterEventEntry {
    public CallState callState = CallState.RuntimeOnly;
    public List<object> target;
    public object[] arguments = Array.Empty<object>();
    public int index;
    public UnityEvent unityEvent;

    [NonSerialized] private Delegate _boundSlot;
    [NonSerialized] private object[] _boundArguments;

    private Delegate Slot => target != null && index >= 0 && index < target.Count ? target[index] as Delegate : null;

    /// <summary>
    /// An Action over the method's parameter types, bound to the target.
    /// </summary>
    public static Delegate CreateDelegate(DelegateInfo info) {
        Type[] parameterTypes = info.Method.GetParameters().Select(parameter => parameter.ParameterType).ToArray();
        return Delegate.CreateDelegate(Expression.GetActionType(parameterTypes), info.Target, info.Method);
    }

    public MethodInfo GetTargetInfo() => Slot?.Method;

    public override string ToString() {
        Delegate slot = Slot;
        return slot == null ? "None" : slot.Target + "/" + slot.Method.Name;
    }

    public void Invoke() {
        if (callState == CallState.Off || callState == CallState.RuntimeOnly && !Application.isPlaying) {
            return;
        }

        if (_boundSlot != Slot) {
            UpdateListener();
        }

        _boundSlot?.DynamicInvoke(_boundArguments);
    }

    /// <summary>
    /// Binds the slot in use to a copy of the stored arguments; a missing argument takes its type's
    /// default.
    /// </summary>
    public void UpdateListener() {
        _boundSlot = Slot;
        ParameterInfo[] parameters = _boundSlot?.Method.GetParameters() ?? Array.Empty<ParameterInfo>();
        _boundArguments = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++) {
            Type type = parameters[i].ParameterType;
            _boundArguments[i] = (i < arguments?.Length ? arguments[i] : null) ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
        }
    }

    public void Draw() {
        ParameterInfo[] parameters = GetTargetInfo()?.GetParameters() ?? Array.Empty<ParameterInfo>();
        for (int i = 0; i < parameters.Length; i++) {
            EditorGUILayout.LabelField(parameters[i].Name, i < arguments.Length ? arguments[i]?.ToString() : "");
        }
    }
}
