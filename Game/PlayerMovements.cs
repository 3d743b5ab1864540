/*
 * Moves the player piece along an animation curve, measured from where the move started:
 * FixedUpdate advances a time value, takes x from linearCurve and z from the chosen curve, and
 * ends the move once time leaves the curve's range. isMoving is a shared variable, and StartMove
 * refuses a new move while it is true. Rewind runs time backwards and negate mirrors z; both flags
 * are read from the shared references on every step. Hitting an enemy layer scatters nearby
 * rigidbodies and sends the piece back to the last teleporter it landed on, or to its spawn point.
 * Teleporter and loot triggers stop the move.
 */
using Cinemachine;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityReusables.Managers.Audio_Manager;
using UnityEngine.Serialization;
using UnityReusables.Attributes;
using UnityReusables.ScriptableObjects.Variables;

[RequireComponent(typeof(Rigidbody))]
public class PlayerMovements : MonoBehaviour
{
    [Header("Collisions")]
    public LayerMask whatIsEnemy;
    [TagDropdown] public string teleporterTag;
    [TagDropdown] public string lootTag;

    public BoolVariable isMoving;

    [Header("Movement properties")] public float speed = 1;
    public float curveFactor = 1;

    [Header("Functions And Modifiers")]
    public FunctionAndModifierReferences references;

    [Space] public AnimationCurve linearCurve;
    [Space] public AnimationCurve squareCurve;
    [Space] public AnimationCurve exponentialCurve;
    [Space] public AnimationCurve logarithmCurve;
    [Space] public AnimationCurve absoluteCurve;
    [Space] public AnimationCurve cubicCurve;

    [Header("Death Jump Sequence")] public float deathJumpPower;
    public int deathNumJumps;
    public float deathJumpDuration;
    public float deathExplosionRadius;
    public float deathExplosionPower;
    public Vector3 deathPunchScale;
    public GameObject deathCubes;

    private AnimationCurve _moveCurve;
    private float _moveCurveMaxTime;

    private Rigidbody _rb;
    private float _currentTime;
    private Vector3 _startPos;

    /// <summary>
    /// Teleporter the piece last landed on; while it is null, death returns the piece to
    /// _spawnPosition.
    /// </summary>
    private Transform LastTP;
    private Vector3 _spawnPosition;

    private Vector3 _originalScale;

    /// <summary>
    /// Fixed buffer for the overlap query, so at most 32 colliders around a hit are pushed.
    /// </summary>
    private Collider[] _explosionColliders = new Collider[32];

    private MeshRenderer _meshRenderer;

    private Collider _collider;

    private CinemachineCollisionImpulseSource _collisionImpulseSource;
    // Start is called before the first frame update
    void Start()
    {
        _collisionImpulseSource = GetComponent<CinemachineCollisionImpulseSource>();

        _collider = GetComponent<Collider>();
        _meshRenderer = GetComponent<MeshRenderer>();
        _rb = GetComponent<Rigidbody>();
        _originalScale = transform.localScale;
        // Captured once, these become the respawn point and the scale restored after death.
        _spawnPosition = transform.position;

        AudioManager.instance.Play("flicker");

    }

    [Button]
    public void StartMoveLinear() => StartMove(linearCurve);

    [Button]
    public void StartMoveSquare() => StartMove(squareCurve);

    [Button]
    public void StartMoveCubic() => StartMove(cubicCurve);

    [Button]
    public void StartMoveExponential() => StartMove(exponentialCurve);

    [Button]
    public void StartMoveLogarithm() => StartMove(logarithmCurve);

    [Button]
    public void StartMoveAbsolute() => StartMove(absoluteCurve);

    private void StartMove(AnimationCurve curve)
    {
        // A request is ignored while a move is running or when the curve has no keys.
        if (isMoving.v || curve.length == 0) return;
        _moveCurve = curve;
        // The end time is the last key's time, so a move lasts that time divided by speed, in
        // seconds.
        _moveCurveMaxTime = curve[curve.length - 1].time;

        isMoving.v = true;
        _startPos = transform.position;
        // Rewind starts at the end time and counts down toward zero.
        _currentTime = references.isRewind.v ? _moveCurveMaxTime : 0f;
    }


    void FixedUpdate()
    {
        if (!isMoving.v) return;

        if (references.isRewind.v)
        {
            _currentTime -= Time.fixedDeltaTime * speed;
        }
        else
        {
            _currentTime += Time.fixedDeltaTime * speed;
        }

        // Offset from the start point. Forward uses the curve values at the current time. Rewind
        // uses the drop from the end value, negated, so the offset starts near zero and grows as
        // time falls. Example: with curveFactor 4 and a linear curve rising from 0 to 1 over one
        // second, a forward move ends near x = 4 and a rewind near x = -4.
        Vector3 moveVect = new Vector3(
            references.isRewind.v
                ? (linearCurve.Evaluate(_moveCurveMaxTime) - linearCurve.Evaluate(_currentTime)) * curveFactor * -1f
                : (linearCurve.Evaluate(_currentTime)) * curveFactor,
            0,
            references.isRewind.v
                ? (_moveCurve.Evaluate(_moveCurveMaxTime) - _moveCurve.Evaluate(_currentTime)) * curveFactor * -1f
                : (_moveCurve.Evaluate(_currentTime)) * curveFactor
        );

        // Negate mirrors only z; x keeps its sign.
        if (references.isNegate.v)
        {
            moveVect.z = -moveVect.z;
        }

        // The position is rebuilt from the fixed start point each step rather than by adding
        // deltas, so errors do not build up.
        _rb.MovePosition(_startPos + moveVect);

        // Time has passed the curve's range in the running direction, so the piece is sent to the
        // exact end offset and the move ends.
        if ((references.isRewind.v && _currentTime < 0f) ||
            (!references.isRewind.v && _currentTime > _moveCurveMaxTime))
        {
            Vector3 finalVect = new Vector3(
                linearCurve.Evaluate(_moveCurveMaxTime) * curveFactor * (references.isRewind.v ? -1 : 1),
                0,
                _moveCurve.Evaluate(_moveCurveMaxTime) * curveFactor * (references.isRewind.v ? -1 : 1)
                );

            if (references.isNegate.v)
            {
                finalVect.z = -finalVect.z;
            }
            
            // The rigidbody eases over 0.2 seconds across the small gap left by the last step.
            _rb.DOMove(_startPos + finalVect, .2f);
            isMoving.v = false;
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if(Tools.MatchWith(whatIsEnemy, other.gameObject.layer))
        {
            

            // An enemy carrying a DOTween animation is paused, then resumed two seconds later.
            DOTweenAnimation anim = other.gameObject.GetComponent<DOTweenAnimation>();
            if (anim != null)
            {
                anim.DOPause();
                DOVirtual.DelayedCall(2, () => anim.DOPlay());
            }
            

            // The debris object lives for one second, and the mesh renderer hidden in OnFailed is
            // shown again at the same moment.
            GameObject deathcubes = Instantiate(deathCubes, transform.position, Quaternion.identity);
            DOVirtual.DelayedCall(1, () =>
            {
                Destroy(deathcubes);
                _meshRenderer.enabled = true;
            });
            

            Vector3 contactPoint = other.GetContact(0).point;
            // Every collider within the radius of the first contact point counts, so a rigidbody
            // with several colliders gets the force and the punch once per collider.
            int colliderCount = Physics.OverlapSphereNonAlloc(contactPoint, deathExplosionRadius, _explosionColliders);
            for (int i = 0; i < colliderCount; ++i)
            {
                Rigidbody rb = _explosionColliders[i].attachedRigidbody;
                if (rb != null)
                {
                    rb.AddExplosionForce(deathExplosionPower, contactPoint, deathExplosionRadius);
                    rb.transform.DOPunchScale(deathPunchScale, 1);
                }
            }

            OnFailed();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The two tags are checked independently, so an object carrying both would run both
        // handlers.
        if(other.gameObject.CompareTag(teleporterTag))
        {
            OnTeleport(other.gameObject);
        }

        if (other.gameObject.CompareTag(lootTag))
        {
            OnLoot(other.gameObject);
        }
    }

    private void OnLoot(GameObject lootGO)
    {
        StopMoving();

        Debug.Log("Looting " + lootGO.name);
        // This moves the transform directly, not the rigidbody, to slide the piece onto the loot
        // over 0.2 seconds.
        transform.DOMove(lootGO.transform.position, .2f).SetEase(Ease.InOutSine);
    }

    /// <summary>
    /// Hides the piece and turns off its physics, then after 1.2 seconds jumps it back to the last
    /// teleporter, or to where it started before any, and turns physics on when it lands.
    /// </summary>
    private void OnFailed()
    {
        StopMoving();
        Debug.Log("Huho, failed !");
        AudioManager.instance.Play("Death");
        _collisionImpulseSource.GenerateImpulse();

        _meshRenderer.enabled = false;

        _rb.isKinematic = true;
        _collider.enabled = false;

        // The teleporter being returned to is deactivated so that landing on it does not send the
        // piece through again; its OnTriggerExit reactivates it once the piece leaves.
        if (LastTP != null)
        {
            LastTP.GetComponent<Teleporter>().isActive = false;
        }

        DOVirtual.DelayedCall(1.2f, () =>
        {
            // LastTP is read when the delayed call fires, 1.2 seconds after the hit.
            transform.DOJump(LastTP != null ? LastTP.position : _spawnPosition, deathJumpPower, deathNumJumps, deathJumpDuration).OnComplete(
                () =>
                {
                    // Physics and collisions come back only after the jump ends, so the piece
                    // cannot collide mid-flight.
                    _rb.isKinematic = false;
                    _collider.enabled = true;
                });
            // This restores the scale from Start, undoing a punch if the piece's own rigidbody was
            // caught in the blast.
            transform.DOScale(_originalScale, .1f);
        });
            
    }

    private void OnTeleport(GameObject tp)
    {
        StopMoving();
        bool tpActive = false;
        Teleporter tele = tp.GetComponent<Teleporter>();
        if (tele != null)
        {
            tpActive = tele.isActive;
        }
        
        // Teleporter marks its destination inactive before moving the piece there, so an inactive
        // teleporter here is the landing side and becomes the respawn point, while an active entry
        // teleporter is not recorded. A tagged object without a Teleporter also counts as
        // inactive.
        if (!tpActive)
        {
            LastTP = tp.transform;
        }
    }

    private void StopMoving()
    {
        // Once isMoving is cleared, FixedUpdate does nothing from its next call, and the piece
        // stays where the move left it.
        isMoving.v = false;
    }
}
