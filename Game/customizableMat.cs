using UnityEngine;

/// <summary>
/// One skin or hair material in each of its variants.
/// </summary>
[System.Serializable]
public class customizableMat
{
    public Material[] variants;
}
