/*
 * Keeps a list of listener components, each at most once, and Raise calls OnEventRaised on each in
 * registration order; removing an absent listener does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityReusables.ScriptableObjects.Variables;

namespace UnityReusables.ScriptableObjects.Events {
    /// <summary>
    /// An event asset without a value: raising it runs every registered listener.
    /// </summary>
    [CreateAssetMenu(menuName = "Scriptable Objects/Events/Simple Event")]
    public class SimpleEventSO : RegistrableScriptableObject {
        private readonly List<SimpleEventListenerComponent> _listeners = new List<SimpleEventListenerComponent>();

        public void Raise() {
            // A copy is iterated, so a response may unregister listeners or add new ones without
            // breaking the loop; additions are first called on the next raise.
            foreach (SimpleEventListenerComponent listener in _listeners.ToArray()) {
                listener.OnEventRaised();
            }
        }

        public void RegisterListener(SimpleEventListenerComponent listener) {
            if (!_listeners.Contains(listener)) {
                _listeners.Add(listener);
            }
        }

        public void UnregisterListener(SimpleEventListenerComponent listener) {
            _listeners.Remove(listener);
        }
    }
}
