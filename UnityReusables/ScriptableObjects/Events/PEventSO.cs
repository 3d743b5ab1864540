/*
 * Holds the listeners that register with it, at most once each, and on Raise calls each one's
 * OnEventRaised with the value, in the order they registered.
 */
using System.Collections.Generic;
using UnityReusables.ScriptableObjects.Variables;

namespace UnityReusables.ScriptableObjects.Events {
    /// <summary>
    /// An event asset that carries a value of type T to its listeners.
    /// </summary>
    public class PEventSO<T> : RegistrableScriptableObject {
        private readonly List<PEventListenerComponent<T>> _listeners = new List<PEventListenerComponent<T>>();

        public void Raise(T value) {
            // Loops over a copy, so listeners that register or unregister during a raise neither
            // break the loop nor change who is called this time.
            foreach (PEventListenerComponent<T> listener in _listeners.ToArray()) {
                listener.OnEventRaised(value);
            }
        }

        public bool HasListener(PEventListenerComponent<T> listener) => _listeners.Contains(listener);

        public void RegisterListener(PEventListenerComponent<T> listener) {
            if (!_listeners.Contains(listener)) {
                _listeners.Add(listener);
            }
        }

        public void UnregisterListener(PEventListenerComponent<T> listener) {
            _listeners.Remove(listener);
        }
    }
}
