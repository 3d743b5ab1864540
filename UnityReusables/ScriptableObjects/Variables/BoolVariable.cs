/*
 * A bool asset whose changes run the registered callbacks.
 */
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Variables {
    [CreateAssetMenu(menuName = "Scriptable Objects/Variables/Bool")]
    public class BoolVariable : BaseVariable<bool> { }
}
