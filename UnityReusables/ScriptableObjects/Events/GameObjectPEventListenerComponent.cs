/*
 * Listener for events that pass a GameObject to its response.
 */
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Events {
    public class GameObjectPEventListenerComponent : PEventListenerComponent<GameObject> { }
}
