/*
 * Asset holding a list of Transform references.
 */
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Variables {
    [CreateAssetMenu(menuName = "Scriptable Objects/Collections/Transform List")]
    public class TransformListVariable : BaseListVariable<Transform> { }
}
