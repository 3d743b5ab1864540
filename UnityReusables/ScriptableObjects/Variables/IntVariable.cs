/*
 * Int asset; assigning a different value runs its callbacks.
 */
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Variables {
    [CreateAssetMenu(menuName = "Scriptable Objects/Variables/Int")]
    public class IntVariable : BaseVariable<int> { }
}
