/*
 * Listener for events that hand a Transform to its response.
 */
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Events {
    public class TransformPEventListenerComponent : PEventListenerComponent<Transform> { }
}
