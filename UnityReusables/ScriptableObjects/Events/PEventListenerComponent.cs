using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityReusables.ScriptableObjects.Variables;

namespace UnityReusables.ScriptableObjects.Events {
    /// <summary>
    /// Runs its response with the value of any of its events when it is raised, while it is enabled.
    /// </summary>
    public abstract class PEventListenerComponent<T> : MonoBehaviour, IEventListenerComponent {
        public List<PEventSO<T>> gameEvents = new List<PEventSO<T>>();
        public UnityEvent<T> response = new UnityEvent<T>();
        /// <summary>
        /// Shown in the inspector: the registered events of this type that hold this listener.
        /// </summary>
        public List<PEventSO<T>> listenedEvents = new List<PEventSO<T>>();

        private void OnEnable() {
            gameEvents.ForEach(gameEvent => gameEvent.RegisterListener(this));
        }

        private void OnDisable() {
            gameEvents.ForEach(gameEvent => gameEvent.UnregisterListener(this));
        }

        public void OnEventRaised(T value) {
            response.Invoke(value);
        }

        public void QueryRegistry() {
            listenedEvents = RegistrableScriptableObject.registry.OfType<PEventSO<T>>().Where(gameEvent => gameEvent.HasListener(this)).ToList();
        }
    }
}
