/*
 * Holds a serialized value whose setter, used directly or through SetValue, runs every change
 * callback after storing a different value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Variables {
    /// <summary>
    /// A shared value asset; the callbacks run each time the value changes.
    /// </summary>
    public abstract class BaseVariable<T> : RegistrableScriptableObject {
        [SerializeField] private T _value;
        private readonly List<Action> _onChangeCallbacks = new List<Action>();

        public T v {
            get => _value;
            set {
                // Equal values return early: setting 3 over 3 runs no callback. Inspector edits
                // write _value directly and run none either.
                if (EqualityComparer<T>.Default.Equals(_value, value)) {
                    return;
                }

                _value = value;
                // Iterates a copy, so callbacks may add or remove callbacks; one Action added
                // twice runs twice.
                foreach (Action callback in _onChangeCallbacks.ToArray()) {
                    callback();
                }
            }
        }

        public void SetValue(T value) {
            v = value;
        }

        public void AddOnChangeCallback(Action callback) {
            _onChangeCallbacks.Add(callback);
        }

        public void RemoveOnChangeCallback(Action callback) {
            _onChangeCallbacks.Remove(callback);
        }
    }
}
