/*
 * The int case of the value-carrying event listener.
 */
namespace UnityReusables.ScriptableObjects.Events {
    public class IntPEventListenerComponent : PEventListenerComponent<int> { }
}
