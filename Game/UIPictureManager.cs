/*
 * On the take-photo event, bounces this object up to full scale, holds it two seconds, then
 * shrinks it back to zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityReusables.ScriptableObjects.Events;

public class UIPictureManager : MonoBehaviour
{
    [SerializeField] private SimpleEventSO takePhotoEvent = null;
    [SerializeField] private ScriptableVibrationManager vibrationManager = null;

    private void Awake()
    {
        SimpleEventListenerComponent listener = gameObject.AddComponent<SimpleEventListenerComponent>();
        listener.AddGameEvent(takePhotoEvent);
        listener.AddCallback(ShowPhoto);
    }

    private void ShowPhoto()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(transform.DOScale(1, .4f).SetEase(Ease.OutBounce))
            .OnComplete(() => { vibrationManager.HapticSuccess(); });
        sequence.AppendInterval(2);
        sequence.Append(transform.DOScale(0, .4f).SetEase(Ease.InBack));
    }
}
