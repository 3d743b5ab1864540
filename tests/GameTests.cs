/*
 * Exercises the player's curve moves, its death and return, loot pickup, teleporters, the camera
 * framing after a teleport, checkpoints, the function button panel and character customisation,
 * building each small scene in code. Each test instance gets fresh BoolVariable assets for the
 * move flag and for every function and modifier flag. Player and Teleporter build objects with
 * fixed tuning: curve factor 4, player layer 3 and enemy layer 8. Tests then send collisions and
 * triggers through SendMessage, advance time with Host.Run, and check positions, component states,
 * event counts and entries in Host.Log.
 */
using System.Linq;
using Cinemachine;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityReusables.Managers.Audio_Manager;
using UnityReusables.ScriptableObjects.Events;
using UnityReusables.ScriptableObjects.Variables;
using Xunit;

public class GameTests : SceneTest {
    /// <summary>
    /// One references asset is shared by the player, the function panel and the loot holder. The
    /// constructor fills its fields.
    /// </summary>
    private readonly FunctionAndModifierReferences _refs = Asset<FunctionAndModifierReferences>();
    private readonly BoolVariable _isMoving = Asset<BoolVariable>();

    public GameTests() {
        // Every public field of the references type gets its own new BoolVariable, so flags such
        // as hasSquare, isRewind and isNegate can be set independently in each test.
        foreach (var field in typeof(FunctionAndModifierReferences).GetFields()) {
            field.SetValue(_refs, Asset<BoolVariable>());
        }
        // Only these four clip names are registered. This is why the loot test expects playing
        // Jump to log that the sound was not found.
        Add<AudioManager>("Audio", audio => audio.sounds = new[] { "flicker", "loot", "Death", "tp" }.Select(n => new AudioClip { name = n }).ToArray());
    }

    /// <summary>
    /// Builds a curve with keys spread evenly over times 0 to 1. For example, Curve(0, 0.25f, 1)
    /// puts the values 0, 0.25 and 1 at times 0, 0.5 and 1. With a single value the time would be
    /// 0/0, which is NaN.
    /// </summary>
    private static AnimationCurve Curve(params float[] values) =>
        new(values.Select((value, i) => new Keyframe(i / (float)(values.Length - 1), value)).ToArray());

    private PlayerMovements Player() {
        // Layer 3 is the layer the checkpoint test masks with 1 << 3. The collider, renderer and
        // impulse source are added before PlayerMovements, so they are already on the object when
        // its fields are set and it activates.
        var go = new GameObject("Player") { tag = "Player", layer = 3 };
        go.AddComponent<Collider>();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<CinemachineCollisionImpulseSource>();
        PlayerMovements player = Add<PlayerMovements>("Player", p => {
            p.isMoving = _isMoving;
            p.references = _refs;
            p.curveFactor = 4;
            p.teleporterTag = "Teleporter";
            p.lootTag = "Loot";
            // The enemy mask covers only layer 8, the layer given to the enemy object in the hit
            // test.
            p.whatIsEnemy = 1 << 8;
            // With curveFactor 4 these curves span 4 units. The square curve reads 0.25 at
            // mid-time, which gives the 1-unit offsets traced in the rewind test. The cubic curve
            // has no keys, and the refusal test relies on that.
            p.linearCurve = Curve(0, 1);
            p.squareCurve = Curve(0, 0.25f, 1);
            p.cubicCurve = new AnimationCurve();
            p.deathCubes = new GameObject("DeathCubes");
            p.deathExplosionRadius = 3;
            p.deathExplosionPower = 10;
            p.deathJumpDuration = 0.5f;
            p.deathNumJumps = 1;
        }, go);
        // One short step lets the player start before the test acts on it. The first test expects
        // the flicker sound to be logged by this point.
        Host.Run(0.02f);
        return player;
    }

    private static Teleporter Teleporter(string name, Vector3 position, Transform tile = null) {
        var go = new GameObject(name) { tag = "Teleporter" };
        // The parent is set before the position, so the given position is in world space even
        // under a moved tile.
        go.transform.parent = tile;
        go.transform.position = position;
        return Add<Teleporter>(name, t => t.playerTag = "Player", go);
    }

    [Fact]
    public void MoveLinearFollowsTheCurveThenEndsOnItsEnd() {
        PlayerMovements player = Player();
        Assert.Contains("Play flicker", Host.Log);

        // A linear move goes 4 units in x and z. Halfway through, at 0.5 s, both coordinates read
        // 2 and isMoving is still set. After a further second the move has ended, with the player
        // exactly at (4, 0, 4).
        player.StartMoveLinear();
        Host.Run(0.5f);
        Assert.True(_isMoving.v);
        Assert.Equal(2f, player.transform.position.x, 3);
        Assert.Equal(2f, player.transform.position.z, 3);

        Host.Run(1f);
        Assert.False(_isMoving.v);
        Assert.Equal(new Vector3(4, 0, 4).ToString(), player.transform.position.ToString());
    }

    [Fact]
    public void StartIsRefusedWhileMovingOrWithAnEmptyCurve() {
        PlayerMovements player = Player();
        // The cubic curve is empty, so the start is refused and isMoving stays false.
        player.StartMoveCubic();
        Assert.False(_isMoving.v);

        player.StartMoveLinear();
        Host.Run(0.5f);
        // This start is issued midway through the linear move. The final position is still the
        // linear move's (4, 0, 4), so the square move was not taken.
        player.StartMoveSquare();
        Host.Run(1f);
        Assert.Equal(new Vector3(4, 0, 4).ToString(), player.transform.position.ToString());
    }

    [Fact]
    public void RewindRunsBackAndFlipsNegateMirrorsZ() {
        PlayerMovements player = Player();
        // The expected positions match the square curve read backwards. The x coordinate runs back
        // linearly to −4. The z coordinate reads the curve at 1 − t, scaled by 4 and offset by −4.
        // At t = 0.5 that gives 4 × 0.25 − 4 = −3, and the move ends at (−4, 0, −4).
        _refs.isRewind.v = true;
        player.StartMoveSquare();
        Host.Run(0.5f);
        Assert.Equal(new Vector3(-2, 0, -3).ToString(), player.transform.position.ToString());
        Host.Run(1f);
        Assert.Equal(new Vector3(-4, 0, -4).ToString(), player.transform.position.ToString());

        _refs.isRewind.v = false;
        // Negate from (−4, 0, −4) moves forward in x but mirrors the curve in z. At t = 0.5, x is
        // −4 + 2 = −2 and z is −4 − 4 × 0.25 = −5. The move ends at (0, 0, −8).
        _refs.isNegate.v = true;
        player.StartMoveSquare();
        Host.Run(0.5f);
        Assert.Equal(new Vector3(-2, 0, -5).ToString(), player.transform.position.ToString());
        Host.Run(1f);
        Assert.Equal(new Vector3(0, 0, -8).ToString(), player.transform.position.ToString());
    }

    [Fact]
    public void EnemyHitBurstsPushesAndReturnsThePieceToItsTeleporter() {
        PlayerMovements player = Player();
        var enemy = new GameObject("Enemy") { layer = 8 };
        player.transform.position = new Vector3(0, 0, 5);
        // This hit comes before any teleporter has been entered. After the 2.1 s death sequence
        // the player is expected back at the origin with its collider enabled again.
        player.gameObject.SendMessage("OnCollisionEnter", new Collision(enemy, new Vector3(0, 0, 5)));
        Host.Run(2.1f);
        Assert.Equal(Vector3.zero.ToString(), player.transform.position.ToString());
        Assert.True(player.GetComponent<Collider>().enabled);

        Teleporter home = Teleporter("Home", new Vector3(10, 0, 0));
        home.isActive = false;
        // The teleporter is entered while inactive, so the player takes it as its return point
        // without being teleported. It is then reactivated. The end of the test expects the player
        // back at this position.
        player.gameObject.SendMessage("OnTriggerEnter", home.GetComponent<Collider>());
        home.isActive = true;
        enemy.transform.position = new Vector3(1, 0, 0);
        // A 10-second move tween on the enemy. It checks that the enemy's tween pauses during the
        // death sequence and resumes afterwards.
        DOTweenAnimation patrol = Add<DOTweenAnimation>("Enemy", a => {
            a.animationType = DOTweenAnimation.AnimationType.Move;
            a.endValue = new Vector3(1, 0, 10);
            a.duration = 10;
        }, enemy);
        patrol.DOPlay();
        // A loose rigidbody 1.5 units from the contact point (0.5, 0, 0). That is inside the
        // explosion radius of 3, so the blast should push it toward +x.
        Rigidbody crate = new GameObject("Crate", typeof(Collider), typeof(Rigidbody)).GetComponent<Rigidbody>();
        crate.transform.position = new Vector3(2, 0, 0);

        player.gameObject.SendMessage("OnCollisionEnter", new Collision(enemy, new Vector3(0.5f, 0, 0)));
        // The last two log entries are the death sound and then a camera impulse. The player is
        // hidden, its collider disabled and it is made kinematic. The home teleporter is
        // deactivated and a clone of the death cubes is spawned.
        Assert.Equal(new[] { "Play Death", "Impulse Player" }, Host.Log.Skip(Host.Log.Count - 2));
        Assert.False(player.GetComponent<MeshRenderer>().enabled);
        Assert.False(player.GetComponent<Collider>().enabled);
        Assert.True(player.GetComponent<Rigidbody>().isKinematic);
        Assert.False(home.isActive);
        Assert.True(crate.velocity.x > 0);
        Assert.Contains(Host.Scene, go => go.name == "DeathCubes(Clone)");

        // After 1.1 s the cubes are gone, and the enemy has not moved from where the hit left it.
        Vector3 paused = enemy.transform.position;
        Host.Run(1.1f);
        Assert.DoesNotContain(Host.Scene, go => go.name == "DeathCubes(Clone)");
        Assert.Equal(paused, enemy.transform.position);

        // After 2.1 s in all, the same span as the first hit, the player stands on the home
        // teleporter. Its physics and collider are restored, and the enemy has moved on in z.
        Host.Run(1f);
        Assert.Equal(home.transform.position.ToString(), player.transform.position.ToString());
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
        Assert.True(player.GetComponent<Collider>().enabled);
        Assert.True(enemy.transform.position.z > paused.z);
    }

    [Fact]
    public void LootStopsThePieceAndTheHolderGivesItsFunction() {
        PlayerMovements player = Player();
        var loot = new GameObject("Loot", typeof(Collider)) { tag = "Loot" };
        loot.transform.position = new Vector3(1, 0, 1);
        var onLoot = Asset<SimpleEventSO>();
        FuncOrModHolder holder = Add<FuncOrModHolder>("Loot", h => {
            h.funcOrMod = _refs.hasSquare;
            h.playerTag = "Player";
            h.onLoot = onLoot;
        }, loot);
        int[] raised = Counter(onLoot);

        player.StartMoveLinear();
        Host.Run(0.1f);
        // Both sides of the trigger are sent by hand, to the player and to the holder, 0.1 s into
        // a linear move. The move stops at once.
        player.gameObject.SendMessage("OnTriggerEnter", loot.GetComponent<Collider>());
        loot.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.False(_isMoving.v);
        // Within 0.3 s the player settles on the loot's position and the loot sound is the last
        // log entry. The holder grants hasSquare, deactivates the loot and raises onLoot once.
        Host.Run(0.3f);
        Assert.Equal(loot.transform.position.ToString(), player.transform.position.ToString());
        Assert.Equal("Play loot", Host.Log.Last());
        Assert.True(_refs.hasSquare.v);
        Assert.False(loot.activeSelf);
        Assert.Equal(1, raised[0]);
        AudioManager.instance.Play("Jump");
        Assert.Equal("Sound Jump not found", Host.Log.Last());
    }

    /// <summary>
    /// Builds a source teleporter at (1, 0, 0) and a destination at (24, 0, 4) under a tile at (20,
    /// 0, 0). Both teleporters share one afterTP event, so a counter on it catches a raise from
    /// either side.
    /// </summary>
    private (PlayerMovements player, Teleporter from, Teleporter to, Transform tile, SimpleEventSO afterTP) TeleportScene() {
        PlayerMovements player = Player();
        var tile = new GameObject("Tile2").transform;
        tile.position = new Vector3(20, 0, 0);
        Teleporter from = Teleporter("From", new Vector3(1, 0, 0));
        Teleporter to = Teleporter("To", new Vector3(24, 0, 4), tile);
        from.destination = to.transform;
        from.afterTP = to.afterTP = Asset<SimpleEventSO>();
        return (player, from, to, tile, from.afterTP);
    }

    [Fact]
    public void TeleporterSendsThePlayerUnderTheDestinationsTile() {
        var (player, from, to, tile, afterTP) = TeleportScene();
        int[] raised = Counter(afterTP);
        Collider playerCollider = player.GetComponent<Collider>();

        // Entering the source deactivates the destination, so arriving there does not send the
        // player back. It also plays the teleport sound.
        from.gameObject.SendMessage("OnTriggerEnter", playerCollider);
        Assert.False(to.isActive);
        Assert.Equal("Play tp", Host.Log.Last());
        // Nothing is raised at 0.1 s. By 0.3 s the player is at the destination, reparented to its
        // tile, and afterTP has fired once.
        Host.Run(0.1f);
        Assert.Equal(0, raised[0]);
        Host.Run(0.2f);
        Assert.Equal(to.transform.position, player.transform.position);
        Assert.Same(tile, player.transform.parent);
        Assert.Equal(1, raised[0]);

        // Entering the still-inactive destination raises nothing. Leaving it makes it active
        // again.
        to.gameObject.SendMessage("OnTriggerEnter", playerCollider);
        Assert.Equal(1, raised[0]);
        to.gameObject.SendMessage("OnTriggerExit", playerCollider);
        Assert.True(to.isActive);

        // The gizmo marks the destination with a sphere half a unit above (24, 0, 4), radius 0.25,
        // in cyan at alpha 0.85.
        from.gameObject.SendMessage("OnDrawGizmosSelected");
        Assert.Equal("Sphere (24.00, 0.50, 4.00) 0.25 RGBA(0.000, 1.000, 1.000, 0.850)", Host.Drawn.Single());
    }

    [Fact]
    public void AfterTeleportTheCameraFramesTheTileThenEasesToThePlayer() {
        var (player, from, _, tile, afterTP) = TeleportScene();
        var camera = new GameObject("Camera");
        // Two target slots are provided, one for the tile and one for the player. afterTP is wired
        // to AfterTP at run time, and a short step then lets the camera components start.
        Add<CinemachineTargetGroup>("Camera", g => g.m_Targets = new CinemachineTargetGroup.Target[2], camera);
        Add<TargetGroupAnimator>("Camera", null, camera);
        LookAtController lookAt = Add<LookAtController>("Camera", l => l.player = player.transform, camera);
        var listener = Add<SimpleEventListenerComponent>("Camera", null, camera);
        listener.AddGameEvent(afterTP);
        listener.AddCallback(lookAt.AfterTP);
        Host.Run(0.02f);

        from.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // After the teleport, the tile fills slot 0 with a weight raised above 1, and the player
        // fills slot 1 at weight 0. A second later the tile's weight has eased back to exactly 1.
        Host.Run(0.22f);
        CinemachineTargetGroup.Target[] targets = camera.GetComponent<CinemachineTargetGroup>().m_Targets;
        Assert.Same(tile, targets[0].target);
        Assert.Same(player.transform, targets[1].target);
        Assert.Equal(0, targets[1].weight);
        Assert.InRange(targets[0].weight, 1.1f, 2f);
        Host.Run(1f);
        Assert.Equal(1, targets[0].weight);
    }

    [Fact]
    public void CheckpointRaisesOnceForThePlayerLayer() {
        var reached = Asset<SimpleEventSO>();
        Checkpoint checkpoint = Add<Checkpoint>("Checkpoint", c => {
            // The mask holds only bit 3, the player's layer.
            c.whatIsPlayer = 1 << 3;
            c.checkpointReached = reached;
        });
        int[] raised = Counter(reached);
        var other = new GameObject("Crate", typeof(Collider)) { layer = 2 };
        var player = new GameObject("Player", typeof(Collider)) { layer = 3 };

        // The layer-2 object is ignored. The first player entry raises the event once and
        // deactivates the checkpoint, and the second entry adds no further raise.
        checkpoint.gameObject.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
        Assert.Equal(0, raised[0]);
        checkpoint.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        checkpoint.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        Assert.Equal(1, raised[0]);
        Assert.False(checkpoint.gameObject.activeSelf);
    }

    /// <summary>
    /// Builds the function panel wired to the shared flags, with a Button object for each function
    /// and modifier, then steps once so the panel can start.
    /// </summary>
    private UIFunctionController FunctionPanel(Transform player) {
        GameObject Button(string name) => new(name, typeof(Button));
        UIFunctionController panel = Add<UIFunctionController>("Functions", c => {
            c.references = _refs;
            c.isMoving = _isMoving;
            c.Player = player;
            c.linearButton = Button("Linear");
            c.squareButton = Button("Square");
            c.exponentialButton = Button("Exponential");
            c.logarithmButton = Button("Logarithm");
            c.absoluteButton = Button("Absolute");
            c.cubicButton = Button("Cubic");
            c.negateButton = Button("Negate");
            c.rewindButton = Button("Rewind");
        });
        Host.Run(0.02f);
        return panel;
    }

    /// <summary>
    /// Joins the names of the six function buttons whose Button is interactable, in panel order.
    /// The negate and rewind buttons are not checked.
    /// </summary>
    private static string Clickable(UIFunctionController panel) => string.Join(" ", new[] {
        panel.linearButton, panel.squareButton, panel.exponentialButton, panel.logarithmButton, panel.absoluteButton, panel.cubicButton
    }.Where(b => b.GetComponent<Button>().interactable).Select(b => b.name));

    [Fact]
    public void ButtonsFollowOwnedFunctionsAndTheBorderSpot() {
        var player = new GameObject("Player").transform;
        UIFunctionController panel = FunctionPanel(player);
        // Setting and then clearing hasSquare hides the square button, while the owned rewind
        // modifier keeps its button shown.
        _refs.hasSquare.v = true;
        _refs.hasRewind.v = true;
        _refs.hasSquare.v = false;
        Assert.False(panel.squareButton.activeSelf);
        Assert.True(panel.rewindButton.activeSelf);

        _refs.hasExponential.v = true;
        // At (−4, 0, −4) only Linear and the owned Exponential are clickable, and once isNegate is
        // set nothing is. The flags and position are written before isMoving changes, and each
        // check follows that change.
        player.localPosition = new Vector3(-4, 0, -4);
        _isMoving.v = true;
        Assert.Equal("Linear Exponential", Clickable(panel));
        _refs.isNegate.v = true;
        _isMoving.v = false;
        Assert.Equal("", Clickable(panel));
    }

    [Fact]
    public void NorthSpotTakesLinearWithOneModifierAndAbsoluteWithBothOrNone() {
        var player = new GameObject("Player").transform;
        UIFunctionController panel = FunctionPanel(player);
        // Absolute is the only extra function owned here. Near (0, 0, 4), Linear is clickable with
        // exactly one modifier on, and Absolute with both or neither.
        _refs.hasAbsolute.v = true;
        player.localPosition = new Vector3(0.3f, 0, 4.3f);
        foreach ((bool rewind, bool negate, string clickable) in new[] {
                     (false, false, "Absolute"), (true, false, "Linear"), (false, true, "Linear"), (true, true, "Absolute")
                 }) {
            _refs.isRewind.v = rewind;
            _refs.isNegate.v = negate;
            // isMoving is flipped each round, so every round writes a new value rather than
            // repeating the last one.
            _isMoving.v = !_isMoving.v;
            Assert.Equal(clickable, Clickable(panel));
        }
        // At the origin no function button is clickable.
        player.localPosition = new Vector3(0, 0, 0);
        _isMoving.v = !_isMoving.v;
        Assert.Equal("", Clickable(panel));
    }

    [Fact]
    public void CustomisationStepsEachPartWithWrap() {
        var character = new GameObject("Character");
        Transform Avatar(string name, bool active) {
            var avatar = new GameObject(name, typeof(SkinnedMeshRenderer));
            avatar.transform.parent = character.transform;
            avatar.SetActive(active);
            return avatar.transform;
        }
        // Avatar A starts active and B inactive. Each of the two skin sets has two variants named
        // by index plus a or b, so a material's name shows which set and variant is applied.
        Transform first = Avatar("A", true), second = Avatar("B", false);
        var skins = Enumerable.Range(0, 2).Select(i => new customizableMat { variants = new[] { new Material { name = i + "a" }, new Material { name = i + "b" } } }).ToArray();
        Mesh[] meshes = { new() { name = "m0" }, new() { name = "m1" } };
        var hair = new GameObject("Hair", typeof(MeshRenderer), typeof(MeshFilter));
        CustomizableController controller = Add<CustomizableController>("Character", c => {
            c.Avatars = new() { first, second };
            c.materials = skins;
            c.eyebrowsSMR = new GameObject("Brows", typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
            c.hairMR = hair.GetComponent<MeshRenderer>();
            c.hairTypes = meshes;
            c.headAttachMF = new GameObject("Hat", typeof(MeshFilter)).GetComponent<MeshFilter>();
            c.headAttachs = meshes;
        }, character);
        string Skin(Transform avatar) => avatar.GetComponent<Renderer>().material.name;

        // Stepping forward from set 0 reaches 1a, and stepping again wraps back to 0a.
        controller.SwitchSkinMat(false);
        Assert.Equal("1a", Skin(first));
        controller.SwitchSkinMat(false);
        Assert.Equal("0a", Skin(first));
        // Stepping backward from 0 wraps to set 1, and that material goes to both the hair and the
        // eyebrows.
        controller.SwitchHairMat(true);
        Assert.Equal("1a", hair.GetComponent<MeshRenderer>().material.name);
        Assert.Equal("1a", controller.eyebrowsSMR.material.name);
        // With two meshes, one step in either direction lands on meshes[1].
        controller.SwitchHairType(false);
        Assert.Same(meshes[1], hair.GetComponent<MeshFilter>().mesh);
        controller.SwitchHeadAttach(true);
        Assert.Same(meshes[1], controller.headAttachMF.mesh);
        // A variant step stays within the current set, from 0a to 0b. Switching avatar then
        // carries that material over to the newly active B.
        controller.SwitchVariant(false);
        Assert.Equal("0b", Skin(first));
        controller.SwitchAvatar(true);
        Assert.False(first.gameObject.activeSelf);
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal("0b", Skin(second));

        // With isRandomized set, re-enabling the object is expected to assign a hair mesh taken
        // from the list.
        controller.gameObject.SetActive(false);
        controller.isRandomized = true;
        hair.GetComponent<MeshFilter>().mesh = null;
        controller.gameObject.SetActive(true);
        Assert.Contains(hair.GetComponent<MeshFilter>().mesh, meshes);
    }

    [Fact]
    public void SwitchIndexWrapsBothWaysAndMatchWithTestsTheLayerBit() {
        // Moving forward from the last index wraps to 0, and moving back from 0 wraps to count −
        // 1, which is 2 of 3. Moving forward from 0 gives 1. MatchWith is true only when the
        // layer's bit is set in the mask.
        Assert.Equal(0, Helper.SwitchIndex(false, 2, 3));
        Assert.Equal(2, Helper.SwitchIndex(true, 0, 3));
        Assert.Equal(1, Helper.SwitchIndex(false, 0, 3));
        Assert.True(Tools.MatchWith(1 << 3, 3));
        Assert.False(Tools.MatchWith(1 << 3, 2));
    }
}
