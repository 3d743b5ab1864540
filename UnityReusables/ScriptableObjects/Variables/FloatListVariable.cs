/*
 * Asset holding a list of floats, made from the Collections menu.
 */
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Variables {
    [CreateAssetMenu(menuName = "Scriptable Objects/Collections/Float List")]
    public class FloatListVariable : BaseListVariable<float> { }
}
