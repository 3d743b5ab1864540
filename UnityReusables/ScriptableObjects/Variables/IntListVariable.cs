/*
 * Asset holding a list of ints, from the Collections menu.
 */
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Variables {
    [CreateAssetMenu(menuName = "Scriptable Objects/Collections/Int List")]
    public class IntListVariable : BaseListVariable<int> { }
}
