/*
 * Pickup trigger: a collider tagged playerTag entering it plays the loot sound, sets funcOrMod
 * true, deactivates this object and raises onLoot.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityReusables.Managers.Audio_Manager;
using UnityReusables.ScriptableObjects.Events;
using UnityReusables.ScriptableObjects.Variables;

public class FuncOrModHolder : MonoBehaviour
{
    public BoolVariable funcOrMod;
    [TagDropdown]
    public string playerTag;
    public SimpleEventSO onLoot;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(playerTag))
        {
            AudioManager.instance.Play("loot");
            funcOrMod.SetValue(true);
            // Once inactive, the object gets no further trigger callbacks.
            gameObject.SetActive(false);
            onLoot.Raise();
        }
    }
}
