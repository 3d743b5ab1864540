/*
 * Trigger that moves a player-tagged collider to a destination: it slides the player to its own
 * centre, then snaps the player to the destination, reparents it under the destination's parent
 * and raises afterTP. It deactivates any Teleporter on the destination so the arrival does not
 * fire straight back. A teleporter becomes active again when the player leaves its trigger.
 */
using DG.Tweening;
using UnityEngine;
using UnityReusables.Managers.Audio_Manager;
using UnityReusables.ScriptableObjects.Events;

[RequireComponent(typeof(Collider))]
public class Teleporter : MonoBehaviour
{
    public Transform destination;
    [TagDropdown]
    public string playerTag;
    public SimpleEventSO afterTP;
    public bool isActive = true;
    

    private Collider _collider;
    // Start is called before the first frame update
    void Start()
    {
        _collider = GetComponent<Collider>();
    }

    

    private void OnTriggerEnter(Collider other)
    {
        if (isActive && other.CompareTag(playerTag))
        {
            
            Teleporter tpBack = destination.GetComponent<Teleporter>();
            if (tpBack != null)
            {
                tpBack.isActive = false;
            }

            AudioManager.instance.Play("tp");
            other.transform.DOMove(this.transform.position, .2f).SetEase(Ease.InOutSine).OnComplete(
                () =>
                {
                    other.transform.position = destination.position;
                    // Setting parent keeps the world position, so the player stays at the
                    // destination while moving into the destination's hierarchy.
                    other.transform.parent = destination.parent;
                    
                    afterTP.Raise();
                });
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag(playerTag))
        {
            isActive = true;
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (destination == null) return;
        Gizmos.color = new Color(0, 1, 1, 0.85f);
        Gizmos.DrawSphere(destination.position + Vector3.up / 2f, 0.25f);
    }
}
