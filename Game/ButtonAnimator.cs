/*
 * Plays the sibling DOTweenAnimation whenever the sibling Button is clicked, with Play also
 * exposed as an inspector button.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(DOTweenAnimation))]
public class ButtonAnimator: MonoBehaviour
{
    private DOTweenAnimation _doTweenAnimation;
    private Button _button;

    void Awake()
    {
        _doTweenAnimation = GetComponent<DOTweenAnimation>();
        _button = GetComponent<Button>();
    }

    [Button]
    public void Play()
    {
        _doTweenAnimation.DOPlay();
    }

    private void OnEnable()
    {
        // Awake has already cached _button; pairing with OnDisable keeps one listener per enable
        // cycle.
        _button.onClick.AddListener(Play);
    }

    private void OnDisable()
    {
        _button.onClick.RemoveListener(Play);
    }
}
