/*
 * Listener for events that carry a bool to its response.
 */
namespace UnityReusables.ScriptableObjects.Events {
    public class BoolPEventListenerComponent : PEventListenerComponent<bool> { }
}
