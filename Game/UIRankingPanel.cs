/*
 * Fills a four-row leaderboard from a list of scores, where list entry 0 gets an arrow and sets
 * the ending chest reward. SetPanel sorts the scores from high to low, keeping each score's
 * original list position as its key. It hands each row to SetPlayerRank, which uses that key to
 * read the name and color from PlayerInfosList. If entry 0 falls outside the top four, it is moved
 * into the last row with its true rank.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityReusables.ScriptableObjects.Variables;
using System.Linq;
using DG.Tweening;
using UnityEngine.Assertions;

public class UIRankingPanel : MonoBehaviour
    {
        [System.Serializable]
        public struct UIPlayerRank
        {
            public Image bgImg;
            public Image avatar;
            public Transform arrow;
            public TMP_Text nameText;
            public TMP_Text scoreText;
        }
        [SerializeField] TMP_Text fourthRankText;
        /// <summary>
        /// Needs at least four entries, since SetPanel writes slots 0 to 3.
        /// </summary>
        [SerializeField] UIPlayerRank[] playerRanks;

        [SerializeField] IntListVariable scoreList;
        [SerializeField] PlayerInfosListVariable PlayerInfosList;
        [SerializeField] IntVariable endingChestReward;
        public void SetPanel()
        {
            int idx = 0;
            // With equal scores, the reverse puts the higher index first, so scores [7, 7] become
            // (1,7) then (0,7).
            var playerList = scoreList.v
                            .ToDictionary(item => idx++, item => item) // convert to dict to retain indexes when sorting
                                                                       // & sort it by the values
                            .OrderBy(x => x.Value)
                                                                       // reverse the results so we get max
                            .Reverse()
                                                                       // convert back to dictionary to achieve sorted(descending) dictionary
                            .ToDictionary(x => x.Key, x => x.Value);

            idx = 0;
            // Cleared first, because SetPlayerRank sets it only when entry 0 is drawn; an empty
            // score list leaves it at 0.
            endingChestReward.v = 0;
            // Becomes true once entry 0 lands in one of the top four rows.
            bool isFourth = false;
            var lastScore = new KeyValuePair<int, int>();
            foreach (var score in playerList)
            {
                if (idx >= 4)
                    break;

                if (score.Key == 0)
                {
                    isFourth = true;
                    // On a tie with the previous row, entry 0 takes that row and the previous
                    // entry moves down one. In the [7, 7] case entry 0 fills slot 0 and entry 1
                    // fills slot 1.
                    if (idx > 0 && lastScore.Value == score.Value)
                    {
                        SetPlayerRank(idx - 1, score);
                        SetPlayerRank(idx, lastScore);
                        idx += 1;
                        continue;
                    }
                }
                SetPlayerRank(idx, score);
                idx += 1;
                lastScore = score;
            }

            // Entry 0 is outside the top four, so its 1-based rank is found and it overwrites slot
            // 3. For example, scores [2, 9, 7, 3, 8] give rank 5.
            if (!isFourth) 
            {
                idx = 0;
                foreach (var score in playerList)
                {
                    if (score.Key == 0)
                    {
                        fourthRankText.text = (idx + 1).ToString();
                        SetPlayerRank(3, score);
                        break;
                    }
                    idx += 1;
                }
            }
            else
                fourthRankText.text = "4";

            // Grows the panel from zero to its current scale over one second.
            GetComponent<RectTransform>().DOScale(Vector3.zero, 1f).From().SetEase(Ease.OutBack);
        }

        private void SetPlayerRank(int index, KeyValuePair<int, int> score)
        {
            var panel = playerRanks[index];
            // The reward is three times entry 0's score, so a score of 5 gives 15.
            if (score.Key == 0)
            {
                panel.arrow.DOScale(Vector3.one, 2).SetEase(Ease.OutBounce);
                endingChestReward.v = score.Value * 3;
            }
            else
                panel.arrow.localScale = Vector3.zero;

            // Looked up by original score index, so both lists must be in the same order.
            var pInfo = PlayerInfosList[score.Key];
            panel.bgImg.color = panel.avatar.color = pInfo.color;
            panel.nameText.text = pInfo.name;
            panel.scoreText.text = score.Value.ToString();
        }
    }
