/*
 * Float asset whose value changes run its callbacks.
 */
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Variables {
    [CreateAssetMenu(menuName = "Scriptable Objects/Variables/Float")]
    public class FloatVariable : BaseVariable<float> { }
}
