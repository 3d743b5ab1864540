/*
 * Returns DOTween tweens that move one target weight of the group found on Awake; call
 * AnimateWeight only after Awake has run.
 */
using Cinemachine;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Tweens the weights of the CinemachineTargetGroup beside it.
/// </summary>
[RequireComponent(typeof(CinemachineTargetGroup))]
public class TargetGroupAnimator : MonoBehaviour
{
    private CinemachineTargetGroup _targetGroup;

    private void Awake()
    {
        _targetGroup = GetComponent<CinemachineTargetGroup>();
    }

    public Tween AnimateWeight(int index, float weight, float duration, int loops, Ease ease)
    {
        // Writing through the array index changes the stored struct in place; index must stay
        // within m_Targets for the whole tween.
        return DOTween.To(() => _targetGroup.m_Targets[index].weight, w => _targetGroup.m_Targets[index].weight = w, weight, duration)
            .SetLoops(loops).SetEase(ease);
    }
}
