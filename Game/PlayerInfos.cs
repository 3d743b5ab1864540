using UnityEngine;

/// <summary>
/// A player as the score UI shows them; id 0 is the local player.
/// </summary>
[System.Serializable]
public class PlayerInfos
{
    public string name;
    public Color color;
    public int id;
}
