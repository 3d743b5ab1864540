/*
 * Creatable asset holding a list of PlayerInfos values.
 */
using UnityEngine;
using UnityReusables.ScriptableObjects.Variables;

[CreateAssetMenu(menuName = "Scriptable Objects/Collections/PlayerInfos List")]
public class PlayerInfosListVariable : BaseListVariable<PlayerInfos>
{

}
