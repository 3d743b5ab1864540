/*
 * Raises the checkpoint event and deactivates itself the first time a collider on a layer in
 * whatIsPlayer enters its trigger.
 */
using UnityEngine;
using UnityReusables.ScriptableObjects.Events;

public class Checkpoint : MonoBehaviour
{
    public LayerMask whatIsPlayer;

    public SimpleEventSO checkpointReached;

    private void OnTriggerEnter(Collider other)
    {
        if (Tools.MatchWith(whatIsPlayer, other.gameObject.layer))
        {   
            checkpointReached.Raise();

            gameObject.SetActive(false);
        }
    }
}
