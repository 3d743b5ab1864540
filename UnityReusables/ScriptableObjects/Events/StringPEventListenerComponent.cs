/*
 * Listener whose events and response carry a string.
 */
namespace UnityReusables.ScriptableObjects.Events {
    public class StringPEventListenerComponent : PEventListenerComponent<string> { }
}
