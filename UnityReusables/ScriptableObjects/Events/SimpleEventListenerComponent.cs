using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityReusables.ScriptableObjects.Events {
    /// <summary>
    /// Runs its response when any of its events is raised, while it is enabled. Events and callbacks can
    /// also be given at run time.
    /// </summary>
    public class SimpleEventListenerComponent : MonoBehaviour {
        public List<SimpleEventSO> gameEvents = new List<SimpleEventSO>();
        public UnityEvent response = new UnityEvent();

        private void OnEnable() {
            gameEvents.ForEach(gameEvent => gameEvent.RegisterListener(this));
        }

        private void OnDisable() {
            gameEvents.ForEach(gameEvent => gameEvent.UnregisterListener(this));
        }

        public void AddGameEvent(SimpleEventSO gameEvent) {
            gameEvents.Add(gameEvent);
            if (isActiveAndEnabled) {
                gameEvent.RegisterListener(this);
            }
        }

        public void AddCallback(UnityAction callback) {
            response.AddListener(callback);
        }

        public void OnEventRaised() {
            response.Invoke();
        }
    }
}
