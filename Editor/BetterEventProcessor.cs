/*
 * Adds editable argument rows under a BetterEventEntry, one for each generic argument of the
 * entry's selected target. Each row is backed by an ArrayIndexGetterSetter, which reads and writes
 * one slot of the entry's arguments array. Before each read or write it resizes that array to
 * match the target, and after each write it refreshes the entry's listener.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector.Editor;
using Sirenix.Utilities;

public class BetterEventProcessor : OdinPropertyProcessor<BetterEventEntry> {
    public override void ProcessMemberProperties(List<InspectorPropertyInfo> propertyInfos) {
        // An entry whose target list is null or empty shows only its ordinary members.
        if (ValueEntry.SmartValue.target is not { Count: > 0 }) {
            return;
        }
        // The row count comes from the generic arguments of the target that the entry's index points at.
        Type[] genericArguments = ValueEntry.SmartValue.target[ValueEntry.SmartValue.index].GetType().GetGenericArguments();

        // Only one or two generic arguments produce rows; any other count adds none.
        switch (genericArguments.Length) {
            case 1:
                propertyInfos.Add(InspectorPropertyInfo.CreateValue("Argument",                                0, SerializationBackend.None, new ArrayIndexGetterSetter<object>(ValueEntry.SmartValue, 0)));
                break;
            case 2:
                // 65 is the code of 'A', so two arguments show as ArgumentA and ArgumentB, while a
                // single argument is just Argument.
                propertyInfos.Add(InspectorPropertyInfo.CreateValue("Argument" + char.ConvertFromUtf32(65 + 0), 0, SerializationBackend.None, new ArrayIndexGetterSetter<object>(ValueEntry.SmartValue, 0)));
                propertyInfos.Add(InspectorPropertyInfo.CreateValue("Argument" + char.ConvertFromUtf32(65 + 1), 1, SerializationBackend.None, new ArrayIndexGetterSetter<object>(ValueEntry.SmartValue, 1)));
                break;
        }

    }

    /// <summary>
    /// Exposes one fixed slot of the entry's arguments array as an inspector value of type T; the
    /// owner passed in by Odin is not used.
    /// </summary>
    private class ArrayIndexGetterSetter<T> : IValueGetterSetter<object, T> {
        private readonly BetterEventEntry valueEntry;
        private readonly int index;
        private readonly int rank;
        private readonly int[] indices;
        private readonly object[] parameterValueArray;

        public Type OwnerType => typeof(Array);
        public Type ValueType => typeof(T);
        public bool IsReadonly => false;
        public object[] parameterValues => parameterValueArray;

        public ArrayIndexGetterSetter(BetterEventEntry valueEntry, int index) {
            this.valueEntry = valueEntry;
            this.rank       = 1;
            this.indices    = new int[1];
            this.index      = index;
        }

        public object GetValue(object owner) {
            return this.GetValue(ref owner);
        }

        public void SetValue(object owner, object value) {
            this.SetValue(ref owner, (T)value);
        }

        public T GetValue(ref object owner) {
            // The array is recreated whenever it is empty or its length differs from the selected
            // target's generic argument count, and recreating it drops any stored values. Example:
            // a stored length of 1 with a target that has two generic arguments gives a new
            // two-slot array of nulls.
            if (this.valueEntry.arguments is not { Length: > 0 } || this.valueEntry.arguments.Length != this.valueEntry.target?[this.valueEntry.index]?.GetType().GetGenericArguments().Length) {
                this.valueEntry.arguments = new object[this.valueEntry.target?[this.valueEntry.index]?.GetType().GetGenericArguments().Length ?? 0];
            }

            // A null slot reads as T's default value.
            return (T?)this.valueEntry.arguments[this.index] ?? default(T);
        }

        public void SetValue(ref object owner, T value) {
            if (this.valueEntry.arguments is not { Length: > 0 } || this.valueEntry.arguments.Length != this.valueEntry.target?[this.valueEntry.index]?.GetType().GetGenericArguments().Length) {
                this.valueEntry.arguments = new object[this.valueEntry.target?[this.valueEntry.index]?.GetType().GetGenericArguments().Length ?? 0];
            }

            this.valueEntry.arguments[this.index] = value;

            // Each write pushes the new arguments to the entry's listener right away.
            this.valueEntry.UpdateListener();
        }
    }
}
