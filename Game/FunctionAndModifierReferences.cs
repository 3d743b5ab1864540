/*
 * Collects shared BoolVariable assets in one asset, made from the Create menu, flagging which
 * functions and modifiers are available and which modifiers are active.
 */
using UnityEngine;
using UnityReusables.ScriptableObjects.Variables;

[CreateAssetMenu(menuName = "FunctionAndModifierReferences")]
public class FunctionAndModifierReferences : ScriptableObject
{
    [Header("Available Function")]
    public BoolVariable hasLinear;
    public BoolVariable hasSquare;
    public BoolVariable hasExponential;
    public BoolVariable hasLogarithm;
    public BoolVariable hasAbsolute;
    public BoolVariable hasCubic;
    [Header("Available Modifier")]
    public BoolVariable hasRewind;
    public BoolVariable hasNegate;
    /// <summary>
    /// Separate from availability, so a modifier can be unlocked yet inactive.
    /// </summary>
    [Header("Active Modifiers")]
    public BoolVariable isRewind;
    public BoolVariable isNegate;
}
