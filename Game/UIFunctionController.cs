/*
 * Keeps the curve and modifier buttons in step with shared flags: each has-flag shows or hides its
 * own button, and every change of isMoving recomputes which function buttons can be pressed. What
 * can be pressed depends on which of eight points the player stands near in local space, and on
 * the rewind and negate flags. The points lie 4 units from the parent's origin in each compass
 * direction. Callbacks are added in OnEnable and removed in OnDisable, so they only fire while the
 * component is enabled. Vector3 is aliased to Unity's type because System.Numerics, also imported,
 * defines its own.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using UnityReusables.ScriptableObjects.Variables;
using Vector3 = UnityEngine.Vector3;

public class UIFunctionController : MonoBehaviour
{
    [Header("Player references")]
    public FunctionAndModifierReferences references;
    public Transform Player;

    public BoolVariable isMoving;

    

    [Header("Functions")] 
    public GameObject linearButton;
    public GameObject squareButton;
    public GameObject exponentialButton;
    public GameObject logarithmButton;
    public GameObject absoluteButton;
    public GameObject cubicButton;

    [Header("Modifiers")] 
    public GameObject negateButton;
    public GameObject rewindButton;

    /// <summary>
    /// Eight grid points, each 4 units out on x, z or both, named by compass direction with +z as
    /// north and +x as east.
    /// </summary>
    private Vector3 vectSW = new Vector3(-4f, 0, -4f);
    private Vector3 vectW = new Vector3(-4f, 0, 0f);
    private Vector3 vectNW = new Vector3(-4f, 0, 4f);
    private Vector3 vectN = new Vector3(0f, 0, 4f);
    private Vector3 vectNE = new Vector3(4f, 0, 4f);
    private Vector3 vectE = new Vector3(4f, 0, 0f);
    private Vector3 vectSE = new Vector3(4f, 0, -4f);
    private Vector3 vectS = new Vector3(0f, 0, -4f);

    /// <summary>
    /// This is compared against squared distance, so the player must be within about 0.71 units
    /// (the square root of 0.5) of a point. Example: local position (-4, 0, -3.5) is 0.25 away
    /// squared, so it matches SW.
    /// </summary>
    private float mThreshold = 0.5f;

    private Button linearBtnCmpnt;
    private Button squareBtnCmpnt;
    private Button exponentialBtnCmpnt;
    private Button logarithmBtnCmpnt;
    private Button absoluteBtnCmpnt;
    private Button cubicBtnCmpnt;

    private void OnEnable()
    {
        // Each Update method is registered on the flag it reads, so a flag change refreshes only
        // its own button.
        references.hasLinear.AddOnChangeCallback(UpdateLinear);
        references.hasSquare.AddOnChangeCallback(UpdateSquare);
        references.hasExponential.AddOnChangeCallback(UpdateExponential);
        references.hasLogarithm.AddOnChangeCallback(UpdateLogarithm);
        references.hasAbsolute.AddOnChangeCallback(UpdateAbsolute);
        references.hasCubic.AddOnChangeCallback(UpdateCubic);
        references.hasNegate.AddOnChangeCallback(UpdateNegate);
        references.hasRewind.AddOnChangeCallback(UpdateRewind);
        isMoving.AddOnChangeCallback(SetAvailableFunc);
    }

    private void OnDisable()
    {
        // The same callbacks are removed on disable so the shared variables stop calling this
        // component.
        references.hasLinear.RemoveOnChangeCallback(UpdateLinear);
        references.hasSquare.RemoveOnChangeCallback(UpdateSquare);
        references.hasExponential.RemoveOnChangeCallback(UpdateExponential);
        references.hasLogarithm.RemoveOnChangeCallback(UpdateLogarithm);
        references.hasAbsolute.RemoveOnChangeCallback(UpdateAbsolute);
        references.hasCubic.RemoveOnChangeCallback(UpdateCubic);
        references.hasNegate.RemoveOnChangeCallback(UpdateNegate);
        references.hasRewind.RemoveOnChangeCallback(UpdateRewind);
        isMoving.RemoveOnChangeCallback(SetAvailableFunc);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Only these six components are touched by SetAvailableFunc; this component never changes
        // whether the negate and rewind buttons can be pressed.
        linearBtnCmpnt = linearButton.GetComponent<Button>();
        squareBtnCmpnt = squareButton.GetComponent<Button>();
        exponentialBtnCmpnt = exponentialButton.GetComponent<Button>();
        logarithmBtnCmpnt = logarithmButton.GetComponent<Button>();
        absoluteBtnCmpnt = absoluteButton.GetComponent<Button>();
        cubicBtnCmpnt = cubicButton.GetComponent<Button>();
    }

    public void UpdateLinear()
    {
        // These methods only show or hide a button; whether it can be pressed is decided in
        // SetAvailableFunc.
        linearButton.SetActive(references.hasLinear.v);
    }

    public void UpdateSquare()
    {
        squareButton.SetActive(references.hasSquare.v);
    }

    public void UpdateExponential()
    {
        exponentialButton.SetActive(references.hasExponential.v);
    }

    public void UpdateLogarithm()
    {
        logarithmButton.SetActive(references.hasLogarithm.v);
    }

    public void UpdateAbsolute()
    {
        absoluteButton.SetActive(references.hasAbsolute.v);
    }

    public void UpdateCubic()
    {
        cubicButton.SetActive(references.hasCubic.v);
    }

    public void UpdateNegate()
    {
        negateButton.SetActive(references.hasNegate.v);
    }

    public void UpdateRewind()
    {
        rewindButton.SetActive(references.hasRewind.v);
    }

    public void SetAvailableFunc()
    {
        // Every function button starts disabled, and only those allowed by the current point and
        // modifiers are turned back on. Away from all eight points, every one of them stays
        // disabled.
        linearBtnCmpnt.interactable = false;
        squareBtnCmpnt.interactable = false;
        exponentialBtnCmpnt.interactable = false;
        logarithmBtnCmpnt.interactable = false;
        absoluteBtnCmpnt.interactable = false;
        cubicBtnCmpnt.interactable = false;

        // The first point in range wins. The points are at least 4 units apart and the range is
        // about 0.71 units, so at most one can match. The linear button has no has-flag check in
        // any branch.
        if (Vector3.SqrMagnitude(Player.localPosition - vectSW) < mThreshold)
        {
            // At SW, linear, exponential and logarithm need both modifiers off, while square needs
            // rewind off and negate on.
            if (!references.isRewind.v && !references.isNegate.v)
            {
                linearBtnCmpnt.interactable = true;
            }

            if (references.hasExponential.v && !references.isRewind.v && !references.isNegate.v)
            {
                exponentialBtnCmpnt.interactable = true;
            }

            if (references.hasLogarithm.v && !references.isRewind.v && !references.isNegate.v)
            {
                logarithmBtnCmpnt.interactable = true;
            }

            if (references.hasSquare.v && !references.isRewind.v && references.isNegate.v)
            {
                squareBtnCmpnt.interactable = true;
                return;
            }
        }
        else if (Vector3.SqrMagnitude(Player.localPosition - vectW) < mThreshold)
        {
            // At W only rewind matters: linear, exponential and absolute are allowed while it is
            // off, whatever negate is.
            if (!references.isRewind.v)
            {
                linearBtnCmpnt.interactable = true;
            }

            if (references.hasExponential.v && !references.isRewind.v)
            {
                exponentialBtnCmpnt.interactable = true;
            }

            if (references.hasAbsolute.v && !references.isRewind.v)
            {
                absoluteBtnCmpnt.interactable = true;
                return;
            }
        }
        else if (Vector3.SqrMagnitude(Player.localPosition - vectNW) < mThreshold)
        {
            // NW mirrors SW on negate: linear, exponential and logarithm need negate on, square
            // needs it off, and all of them need rewind off.
            if (!references.isRewind.v && references.isNegate.v)
            {
                linearBtnCmpnt.interactable = true;
            } 

            if (references.hasExponential.v && !references.isRewind.v && references.isNegate.v)
            {
                exponentialBtnCmpnt.interactable = true;
            }

            if (references.hasLogarithm.v && !references.isRewind.v && references.isNegate.v)
            {
                logarithmBtnCmpnt.interactable = true;
            }

            if (references.hasSquare.v && !references.isRewind.v && !references.isNegate.v)
            {
                squareBtnCmpnt.interactable = true;
                return;
            }
        }
        else if (Vector3.SqrMagnitude(Player.localPosition - vectN) < mThreshold)
        {
            // At N, linear and exponential need exactly one of rewind and negate, while absolute
            // needs both or neither. Example: rewind on and negate off allows linear and
            // exponential but not absolute.
            if ((references.isRewind.v && !references.isNegate.v) || (!references.isRewind.v && references.isNegate.v))
            {
                linearBtnCmpnt.interactable = true;
            }

            if (references.hasExponential.v)
            {
                if ((references.isRewind.v && !references.isNegate.v) ||
                    (!references.isRewind.v && references.isNegate.v))
                {
                    exponentialBtnCmpnt.interactable = true;
                }
            }

            if (references.hasAbsolute.v &&
                ((references.isRewind.v && references.isNegate.v) || (!references.isRewind.v && !references.isNegate.v)))
            {
                absoluteBtnCmpnt.interactable = true;
                return;
            }
        }
        else if (Vector3.SqrMagnitude(Player.localPosition - vectNE) < mThreshold)
        {
            // At NE, linear, exponential, logarithm and square all need rewind on and negate off.
            if (references.isRewind.v && !references.isNegate.v)
            {
                linearBtnCmpnt.interactable = true;
            }

            if (references.hasExponential.v && references.isRewind.v && !references.isNegate.v)
            {
                exponentialBtnCmpnt.interactable = true;
            }

            if (references.hasLogarithm.v && references.isRewind.v && !references.isNegate.v)
            {
                logarithmBtnCmpnt.interactable = true;
            }

            if (references.hasSquare.v && references.isRewind.v && !references.isNegate.v)
            {
                squareBtnCmpnt.interactable = true;
                return;
            }
        }
        else if (Vector3.SqrMagnitude(Player.localPosition - vectE) < mThreshold)
        {
            // At E only rewind matters: linear, logarithm and absolute need it on.
            if (references.isRewind.v)
            {
                linearBtnCmpnt.interactable = true;
            }

            if (references.hasLogarithm.v && references.isRewind.v)
            {
                logarithmBtnCmpnt.interactable = true;
            }

            if (references.hasAbsolute.v && references.isRewind.v)
            {
                absoluteBtnCmpnt.interactable = true;
                return;
            }
        }
        else if (Vector3.SqrMagnitude(Player.localPosition - vectSE) < mThreshold)
        {
            // At SE, all four need both rewind and negate on.
            if (references.isRewind.v && references.isNegate.v)
            {
                linearBtnCmpnt.interactable = true;
            }

            if (references.hasExponential.v && references.isRewind.v && references.isNegate.v)
            {
                exponentialBtnCmpnt.interactable = true;
            }

            if (references.hasLogarithm.v && references.isRewind.v && references.isNegate.v)
            {
                logarithmBtnCmpnt.interactable = true;
            }

            if (references.hasSquare.v && references.isRewind.v && references.isNegate.v)
            {
                squareBtnCmpnt.interactable = true;
                return;
            }
        }
        else if (Vector3.SqrMagnitude(Player.localPosition - vectS) < mThreshold)
        {
            // At S, linear, exponential and absolute all need rewind and negate to match, either
            // both on or both off.
            if ((!references.isRewind.v && !references.isNegate.v) || (references.isRewind.v && references.isNegate.v))
            {
                linearBtnCmpnt.interactable = true;
            }

            if (references.hasExponential.v)
            {
                if ((references.isRewind.v && references.isNegate.v) ||
                    (!references.isRewind.v && !references.isNegate.v))
                {
                    exponentialBtnCmpnt.interactable = true;
                }
            }

            if (references.hasAbsolute.v)
            {
                if ((!references.isRewind.v && !references.isNegate.v) ||
                    (references.isRewind.v && references.isNegate.v))
                {
                    absoluteBtnCmpnt.interactable = true;
                }
            }
        }
    }
}
