/*
 * Turns each photo into points. On the photo-taken event it ranks players by distance, awards 5,
 * 4, 3, 2 and 1 in that order, adds the points to the shared score list and places a coloured pop
 * text near each scoring player. A DOTween sequence then grows the pop texts and flies them to
 * each player's row. When it ends, it hides them and refreshes the list. sortedScore carries the
 * per-player awards from SetScores into these animation steps.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityReusables.ScriptableObjects.Events;
using UnityReusables.ScriptableObjects.Variables;
using UnityReusables.Utils.Extensions;

public class UIScoreManager : MonoBehaviour
{
    [Header("Events")]
    public SimpleEventSO photoTaken = null;

    [Header("Player Lists")]
    public IntListVariable scoreList;
    public FloatListVariable distanceList;
    public TransformListVariable playerTransforms;
    public PlayerInfosListVariable playerInfosList;

    [Header("UI Refs")]
    public Transform popTextHolder;
    public UIScoreListController scoreListController;
    public Camera renderTextureCamera;

    private Vector2 _screenSize;
    private readonly List<RectTransform> _popTextRTransforms = new List<RectTransform>();
    private readonly List<TMP_Text> _popTextTMPs = new List<TMP_Text>();

    private void Awake()
    {
        _screenSize = new Vector2(Screen.width, Screen.height);
        // Pop texts are matched to scores by position: child 0 shows 1 point and child 4 shows 5,
        // so at least five children are needed.
        for (int i = 0; i < popTextHolder.childCount; i++)
        {
            _popTextRTransforms .Add(popTextHolder.GetChild(i).GetComponent<RectTransform>());
            _popTextTMPs.Add(popTextHolder.GetChild(i).GetComponent<TMP_Text>());
        }

        SimpleEventListenerComponent listener =  gameObject.AddComponent<SimpleEventListenerComponent>();
        listener.AddGameEvent(photoTaken);
        listener.AddCallback(SetScores);
    }

    public void ResetLists()
    {
        scoreList.v.Clear();
        distanceList.v.Clear();
        // Adds one zero entry per tracked player transform, so the score, distance and transform
        // lists stay index-aligned.
        for (int i = 0; i < playerTransforms.Count; i++)
        {
            distanceList.Add(0);
            scoreList.Add(0);
        }
    }

    private void SetScores()
    {
        int index = 0;
        var sortedDistances = distanceList.v.ToDictionary(item => index++)
            .OrderBy(x => x.Value).ToDictionary(x => x.Key,
                x => x.Value);
        sortedScore.Clear();
        index = 0;
        foreach (var keyValuePair in sortedDistances)
        {
            // Example: distances [30, 10, 150] give player 1 five points and player 0 four, while
            // player 2 gets nothing because 150 exceeds 100.
            var score = index < possibleScores.Length ? possibleScores[index] : 0;
            if (keyValuePair.Value > 100)
            {
                score = 0;
            }
            scoreList[keyValuePair.Key] += score;
            sortedScore.Add((keyValuePair.Key, score));
            if (score != 0)
            {
                var playerInfos = playerInfosList[keyValuePair.Key];
                var playerpos = playerTransforms[keyValuePair.Key].position;
                _popTextTMPs[score - 1].colorGradient = new VertexGradient(playerInfos.color.Lighter(), playerInfos.color.Darker(), playerInfos.color, Color.white);
                var handPos = renderTextureCamera.WorldToScreenPoint(playerpos + Vector3.up);
                // Projects a point one unit above the player to the screen, then scales it into
                // the pop text's anchored space. For example, on a 1080x1920 screen a point at
                // (540, 960) gives (-90, 432).
                _popTextRTransforms[score-1].anchoredPosition = new Vector2(handPos.x/3 - _screenSize.x / 4,handPos.y/5 + _screenSize.y / 8);
                index++;
            }
        }

        ShowPhotoScore();
    }

    private void ShowPhotoScore()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1.4f);
        foreach (var tuple in sortedScore)
        {
            if (tuple.Item2 > 0)
            {
                sequence.Join(_popTextRTransforms[tuple.Item2 - 1].DOScale(1, .2f).SetEase(Ease.OutBack));
            }
        }

        sequence.AppendInterval(1);
        foreach (var tuple in sortedScore)
        {
            if (tuple.Item2 > 0)
            {
                var pos = scoreListController.GetEntryByID(tuple.Item1).position;
                sequence.Join(_popTextRTransforms[tuple.Item2 - 1].DOMove(pos, .4f));
            }
        }

        // Runs only after the pop texts have reached their rows, so the list shows the scores that
        // were already added.
        sequence.OnComplete(() =>
        {
            UpdateScore();
        });
    }

    private void UpdateScore()
    {
        foreach (var tuple in sortedScore)
        {
            if (tuple.Item2 > 0)
            {
                // Shrinks the pop texts away while the rows punch in their new values.
                _popTextRTransforms[tuple.Item2 - 1].DOScale(0, .2f);
            }
        }
        scoreListController.UpdateScoreList();
    }

    private readonly int[] possibleScores = new int[] { 5, 4, 3, 2, 1 };
    private List<(int, int)> sortedScore = new List<(int, int)>();
}
