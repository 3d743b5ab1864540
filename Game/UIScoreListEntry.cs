/*
 * Holds the name text, score text and player id for one row.
 */
using TMPro;
using UnityEngine;

public class UIScoreListEntry : MonoBehaviour
{
    public TMP_Text nameTMP;
    public TMP_Text scoreTMP;
    public int playerID;
}
