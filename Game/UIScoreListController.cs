/*
 * Fills the child score rows from the shared score list, ordered from lowest to highest score, and
 * plays a punch on each filled row. Each row shows its player's name, score and colour. The rows
 * refresh on enable and whenever another component calls UpdateScoreList, and GetEntryByID lets
 * others find a row's transform by player id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityReusables.ScriptableObjects.Variables;
using UnityReusables.Utils.Extensions;
using DG.Tweening;

public class UIScoreListController : MonoBehaviour
{
    [SerializeField] private PlayerInfosListVariable PlayerInfosList = null;
    [SerializeField] private IntListVariable scoreList = null;
    private readonly List<UIScoreListEntry> uiScoreListEntries = new List<UIScoreListEntry>();

    private void Awake()
    {
        // Rows are kept in child order, so the list needs at least as many children as there are
        // scores.
        for (int i = 0; i < transform.childCount; i++)
        {
            uiScoreListEntries.Add(transform.GetChild(i).GetComponent<UIScoreListEntry>());
        }
    }

    private void OnEnable()
    {
        UpdateScoreList();
    }

    public void UpdateScoreList()
    {
        int index = 0;
        // Each score is paired with its original player index before sorting, so the key can still
        // look up PlayerInfosList.
        var sortedScore = scoreList.v.ToDictionary(item => index++)
            .OrderBy(x => x.Value).ToDictionary(x => x.Key,
                x => x.Value);
        index = 0;
        foreach (var keyValuePair in sortedScore)
        {
            UIScoreListEntry entry = uiScoreListEntries[index];
            PlayerInfos playerInfos = PlayerInfosList[keyValuePair.Key];
            entry.nameTMP.text = playerInfos.name;
            entry.scoreTMP.text = keyValuePair.Value.ToString();
            entry.playerID = playerInfos.id;
            entry.nameTMP.color = entry.scoreTMP.color = playerInfos.color;
            // Player id 0 gets bigger text in its own colour; all others get smaller, lightened
            // text.
            if (playerInfos.id == 0)
            {
                entry.nameTMP.fontSize = entry.scoreTMP.fontSize = 48;
                entry.nameTMP.color = entry.scoreTMP.color = playerInfos.color;
            }
            else
            {
                entry.nameTMP.fontSize = entry.scoreTMP.fontSize = 40;
                entry.nameTMP.color = entry.scoreTMP.color = playerInfos.color.Lighter();
            }

            // Finishing any running tween first stops repeated punches from stacking on a scale
            // that is mid-animation.
            entry.transform.DOComplete();
            entry.transform.DOPunchScale(Vector3.one/2, .2f, 10);
            index++;
        }
    }

    public Transform GetEntryByID(int id)
    {
        return uiScoreListEntries.Find(entry => entry.playerID == id).transform;
    }
}
