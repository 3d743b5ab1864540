/*
 * The Vector3 case of the value-carrying event listener.
 */
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Events {
    public class Vector3PEventListenerComponent : PEventListenerComponent<Vector3> { }
}
