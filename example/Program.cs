// The start: does the host's part. With no arguments it builds the game's scene from the project's classes,
// plays what a user does and prints what changed; with `menu "<path>"` it runs an editor menu item.
using System;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using UnityReusables.Managers.Audio_Manager;
using UnityReusables.ScriptableObjects.Events;
using UnityReusables.ScriptableObjects.Variables;

// Only two arguments with menu first run that menu item. ExecuteMenuItem gives false when nothing
// ran, which prints and exits with 1. Any other arguments build the scene.
if (args.Length == 2 && args[0] == "menu") {
    if (EditorApplication.ExecuteMenuItem(args[1])) return 0;
    Console.WriteLine("No menu item " + args[1]);
    return 1;
}

// A fresh unsaved instance per call. CreateInstance runs OnEnable, so registrable assets join the
// registry at once.
T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

// Adds a component as a loaded scene does: its fields are set before Awake and OnEnable.
T Add<T>(GameObject go, Action<T> setUp = null) where T : Component {
    // Deactivating first holds back Awake and OnEnable until setUp has filled the fields.
    // Components already on the object get OnDisable and OnEnable again, and the object always
    // ends active.
    go.SetActive(false);
    T component = go.AddComponent<T>();
    setUp?.Invoke(component);
    go.SetActive(true);
    return component;
}

TMP_Text Text(string name) => new GameObject(name, typeof(TMP_Text)).GetComponent<TMP_Text>();
// Keys (0,0) and (1,end), so Curve(1) runs from 0 to 1 over one unit.
AnimationCurve Curve(float end) => new(new Keyframe(0, 0), new Keyframe(1, end));

// The clips are named before Awake, so each gets a source under these names.
Add<AudioManager>(new GameObject("Audio"), a => a.sounds = new[] { "flicker", "loot", "Death", "tp" }.Select(n => new AudioClip { name = n }).ToArray());
var references = Asset<FunctionAndModifierReferences>();
// Every public field gets its own new BoolVariable; a field that cannot hold one makes SetValue
// throw.
foreach (var field in typeof(FunctionAndModifierReferences).GetFields()) field.SetValue(references, Asset<BoolVariable>());
var isMoving = Asset<BoolVariable>();
var afterTP = Asset<SimpleEventSO>();

var tile1 = new GameObject("Tile1").transform;
// Tile1 stays at the origin, so the player at local (-4,0,-4) under it also starts at world
// (-4,0,-4).
var tile2 = new GameObject("Tile2") { transform = { position = new Vector3(20, 0, 0) } }.transform;
var playerGO = new GameObject("Player", typeof(Collider), typeof(MeshRenderer), typeof(CinemachineCollisionImpulseSource)) { tag = "Player" };
playerGO.transform.parent = tile1;
playerGO.transform.localPosition = new Vector3(-4, 0, -4);
PlayerMovements player = Add<PlayerMovements>(playerGO, p => {
    p.isMoving = isMoving;
    p.references = references;
    p.curveFactor = 4;
    p.teleporterTag = "Teleporter";
    p.lootTag = "Loot";
    p.linearCurve = Curve(1);
    // Keys on y = x² at 0, 0.5 and 1.
    p.squareCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 0.25f), new Keyframe(1, 1));
    // One Curve(1) call, so these four fields share one curve object, separate from linearCurve's.
    p.exponentialCurve = p.logarithmCurve = p.absoluteCurve = p.cubicCurve = Curve(1);
});
Collider playerCollider = playerGO.GetComponent<Collider>();

GameObject Button(string name, UnityEngine.Events.UnityAction move) {
    var button = new GameObject(name, typeof(Button));
    button.GetComponent<Button>().onClick.AddListener(move);
    // Buttons start inactive, so Show lists one only after something activates it and it is
    // interactable.
    button.SetActive(false);
    return button;
}
UIFunctionController functions = Add<UIFunctionController>(new GameObject("Functions"), c => {
    c.references = references;
    c.isMoving = isMoving;
    c.Player = playerGO.transform;
    c.linearButton = Button("Linear", player.StartMoveLinear);
    c.squareButton = Button("Square", player.StartMoveSquare);
    c.exponentialButton = Button("Exponential", player.StartMoveExponential);
    c.logarithmButton = Button("Logarithm", player.StartMoveLogarithm);
    c.absoluteButton = Button("Absolute", player.StartMoveAbsolute);
    c.cubicButton = Button("Cubic", player.StartMoveCubic);
    c.negateButton = new GameObject("Negate");
    c.rewindButton = new GameObject("Rewind");
});
// Set after the controller is active, so any on-change callback registered by then runs, because
// the value changes from the default false.
references.hasLinear.v = true;

Teleporter Teleporter(string name, Transform tile, Vector3 local) {
    var go = new GameObject(name, typeof(Collider)) { tag = "Teleporter" };
    go.transform.parent = tile;
    go.transform.localPosition = local;
    return Add<Teleporter>(go, t => {
        t.playerTag = "Player";
        t.afterTP = afterTP;
    });
}
Teleporter from = Teleporter("Teleporter1", tile1, Vector3.zero);
Teleporter to = Teleporter("Teleporter2", tile2, new Vector3(-4, 0, -4));
// Assigned after Add, so the first teleporter's Awake and OnEnable run without it. The second,
// local (-4,0,-4) under Tile2 at x 20, sits at world (16,0,-4).
from.destination = to.transform;

var cameraGO = new GameObject("Camera", typeof(Camera));
cameraGO.transform.position = new Vector3(0, 0, -10);
// Added before TargetGroupAnimator so that its Awake finds this group, with two empty slots of
// weight 0.
Add<CinemachineTargetGroup>(cameraGO, g => g.m_Targets = new CinemachineTargetGroup.Target[2]);
Add<TargetGroupAnimator>(cameraGO);
LookAtController lookAt = Add<LookAtController>(cameraGO, l => l.player = playerGO.transform);
var cameraListener = Add<SimpleEventListenerComponent>(cameraGO);
// The listener is already active, so AddGameEvent registers it with afterTP at once, and both
// callbacks then run on each raise.
cameraListener.AddGameEvent(afterTP);
cameraListener.AddCallback(lookAt.AfterTP);
cameraListener.AddCallback(functions.SetAvailableFunc);

var lootGO = new GameObject("SquareLoot", typeof(Collider)) { tag = "Loot", transform = { position = new Vector3(16, 0, 0) } };
Add<FuncOrModHolder>(lootGO, h => {
    // onLoot is a fresh event with no listener.
    h.funcOrMod = references.hasSquare;
    h.playerTag = "Player";
    h.onLoot = Asset<SimpleEventSO>();
});

var usernames = Asset<UsernameList>();
usernames.PickRandom(3);
var infos = Asset<PlayerInfosListVariable>();
var players = Asset<TransformListVariable>();
infos.Add(new PlayerInfos { name = "You", id = 0, color = new Color(1, 0.3f, 0.3f) });
players.Add(playerGO.transform);
// One extra player per pick, with ids from 1. Picks i = 0, 1, 2 stand at x 16, 46 and 76, z 10,
// and index i + 1 lines up in infos and players.
for (int i = 0; i < usernames.randomPicks.Count; i++) {
    infos.Add(new PlayerInfos { name = usernames.randomPicks[i], id = i + 1, color = new Color(0.3f, 0.3f, 1) });
    players.Add(new GameObject(usernames.randomPicks[i]) { transform = { position = new Vector3(16 + 30 * i, 0, 10) } }.transform);
}
var scores = Asset<IntListVariable>();
var distances = Asset<FloatListVariable>();
var photoTaken = Asset<SimpleEventSO>();
var listGO = new GameObject("ScoreList");
foreach (var info in infos.v) {
    var row = new GameObject("Row", typeof(UIScoreListEntry));
    row.transform.parent = listGO.transform;
    row.GetComponent<UIScoreListEntry>().nameTMP = Text("Name");
    row.GetComponent<UIScoreListEntry>().scoreTMP = Text("Score");
    // One zero score and one row per player, in infos order.
    scores.Add(0);
}
UIScoreListController scoreList = Add<UIScoreListController>(listGO, c => {
    Host.Set(c, "PlayerInfosList", infos);
    Host.Set(c, "scoreList", scores);
});
var labels = new GameObject("Labels");
for (int i = 0; i < 5; i++) new GameObject("Label", typeof(RectTransform), typeof(TMP_Text)).transform.parent = labels.transform;
UIScoreManager scoreManager = Add<UIScoreManager>(new GameObject("ScoreManager"), m => {
    m.photoTaken = photoTaken;
    m.scoreList = scores;
    m.distanceList = distances;
    m.playerTransforms = players;
    m.playerInfosList = infos;
    m.popTextHolder = labels.transform;
    m.scoreListController = scoreList;
    m.renderTextureCamera = cameraGO.GetComponent<Camera>();
});
var ranks = Enumerable.Range(0, 4).Select(i => new UIRankingPanel.UIPlayerRank {
    bgImg = new GameObject("Bg", typeof(Image)).GetComponent<Image>(),
    avatar = new GameObject("Avatar", typeof(Image)).GetComponent<Image>(),
    arrow = new GameObject("Arrow").transform,
    nameText = Text("Name"),
    scoreText = Text("Score")
}).ToArray();
TMP_Text fourth = Text("Fourth");
var reward = Asset<IntVariable>();
UIRankingPanel ranking = Add<UIRankingPanel>(new GameObject("Ranking", typeof(RectTransform)), p => {
    Host.Set(p, "fourthRankText", fourth);
    Host.Set(p, "playerRanks", ranks);
    Host.Set(p, "scoreList", scores);
    Host.Set(p, "PlayerInfosList", infos);
    Host.Set(p, "endingChestReward", reward);
});

// Lists only the linear, square and exponential buttons that are both active and interactable.
void Show(string step) {
    string clickable = string.Join(", ", new[] { functions.linearButton, functions.squareButton, functions.exponentialButton }
        .Where(b => b.activeSelf && b.GetComponent<Button>().interactable).Select(b => b.name));
    Console.WriteLine($"== {step}: player at {playerGO.transform.position} on {playerGO.transform.parent.name}, moving {isMoving.v}, clickable [{clickable}]");
}

Host.Run(0.1f);
Show("start");
// Invokes onClick itself, which runs player.StartMoveLinear as a click would.
functions.linearButton.GetComponent<Button>().onClick.Invoke();
Host.Run(0.5f);
Show("linear clicked, 0.5 s later");
// With the 0.5 s before, the move has had 1.5 s since the click.
Host.Run(1f);
Show("move done");

// Contacts are sent by hand: SendMessage calls OnTriggerEnter on each script of the object that
// has it. The player gets the destination's enter before the first teleporter gets its exit.
from.gameObject.SendMessage("OnTriggerEnter", playerCollider);
Host.Run(0.3f);
playerGO.SendMessage("OnTriggerEnter", to.GetComponent<Collider>());
from.gameObject.SendMessage("OnTriggerExit", playerCollider);
Host.Run(1f);
Show("teleported");
var targets = cameraGO.GetComponent<CinemachineTargetGroup>().m_Targets;
// Reading target.name assumes both slots got a target by now; an empty slot would throw.
Console.WriteLine($"   camera targets: {targets[0].target.name} weight {targets[0].weight}, {targets[1].target.name} weight {targets[1].weight}");

playerGO.SendMessage("OnTriggerEnter", lootGO.GetComponent<Collider>());
// Both sides of the loot contact get OnTriggerEnter, player first.
lootGO.SendMessage("OnTriggerEnter", playerCollider);
Host.Run(0.3f);
Show("loot taken");
Console.WriteLine($"   square owned {references.hasSquare.v}, square button shown {functions.squareButton.activeSelf}, loot shown {lootGO.activeSelf}");

scoreManager.ResetLists();
// Needs ResetLists to have filled distanceList, because the indexer throws past its end. With
// three picks the others are 10.0, 31.6 and 60.8 from (16,0,0), since sqrt(30² + 10²) ≈ 31.6.
for (int i = 0; i < players.Count; i++) distances[i] = Vector3.Distance(players[i].position, lootGO.transform.position);
Console.WriteLine("== photo taken, distances " + string.Join(", ", distances.v.Select(d => d.ToString("F1"))));
photoTaken.Raise();
Host.Run(3f);
// Scores pair with infos by index.
Console.WriteLine("   scores " + string.Join(", ", infos.v.Select((info, i) => info.name + " " + scores[i])));
Console.WriteLine("   score list " + string.Join(", ", Enumerable.Range(0, listGO.transform.childCount)
    .Select(i => listGO.transform.GetChild(i).GetComponent<UIScoreListEntry>()).Select(e => e.nameTMP.text + " " + e.scoreTMP.text)));

ranking.SetPanel();
Host.Run(2f);
// Rows whose name is still null are left out.
Console.WriteLine("== ranking " + string.Join(", ", ranks.Where(r => r.nameText.text != null).Select(r => r.nameText.text + " " + r.scoreText.text))
    + $"; fourth row label {fourth.text}, chest reward {reward.v}");
return 0;
