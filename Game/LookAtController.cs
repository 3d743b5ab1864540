/*
 * Re-aims a Cinemachine target group after a teleport: the player's current parent becomes the
 * first target and the player the second, then the weights are animated.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;

public class LookAtController : MonoBehaviour
{
    public Transform player;

    private CinemachineTargetGroup _targetGroup;
    private TargetGroupAnimator _animator;
    private Transform _currentTile;

    
    // Start is called before the first frame update
    void Start()
    {
        _targetGroup = GetComponent<CinemachineTargetGroup>();
        _animator = GetComponent<TargetGroupAnimator>();
    }
     public void AfterTP()
    {
        _currentTile = player.parent;
        // Slots 0 and 1 are overwritten in place, so the group must already hold at least two
        // targets.
        _targetGroup.m_Targets[0] = new CinemachineTargetGroup.Target { radius = 1f, target = _currentTile, weight = 2 };
        _targetGroup.m_Targets[1] = new CinemachineTargetGroup.Target { radius = 1f, target = player, weight = 0 };
        _animator.AnimateWeight(0, 1f, 1f, 1, Ease.OutSine);
    }
    
}
