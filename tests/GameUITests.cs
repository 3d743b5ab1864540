/*
 * Checks the score list, ranking panel, photo flow and small UI helpers, building their objects in
 * code and setting private fields through Host.Set. The constructor fills one list of seven player
 * infos with ids 0 to 6. Index 0 is the local player, both in that list and in each test's score
 * list. Tests raise events or call methods, advance time with Host.Run, and read back texts,
 * colours, scales, positions and log entries.
 */
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityReusables.ScriptableObjects.Events;
using UnityReusables.ScriptableObjects.Variables;
using UnityReusables.Utils.Extensions;
using Xunit;

public class GameUITests : SceneTest {
    private static readonly string[] Names = { "Me", "Bot1", "Bot2", "Bot3", "Bot4", "Bot5", "Bot6" };
    private readonly IntListVariable _scores = Asset<IntListVariable>();
    private readonly PlayerInfosListVariable _infos = Asset<PlayerInfosListVariable>();

    public GameUITests() {
        // The red channel is id / 10, so each player's colour differs and its lighter and darker
        // variants can be told apart.
        _infos.v = Names.Select((name, id) => new PlayerInfos { name = name, id = id, color = new Color(id / 10f, 0.5f, 1) }).ToList();
    }

    private static TMP_Text Text(string name) => new GameObject(name, typeof(TMP_Text)).GetComponent<TMP_Text>();

    /// <summary>
    /// Creates one row per score, stacked at y = 0, −1, −2 and so on, each with its own name and
    /// score text. The controller receives the infos and scores before it activates.
    /// </summary>
    private UIScoreListController ScoreList(params int[] scores) {
        _scores.v = scores.ToList();
        var list = new GameObject("List");
        for (int i = 0; i < scores.Length; i++) {
            var row = new GameObject("Row" + i, typeof(UIScoreListEntry));
            row.transform.parent = list.transform;
            row.transform.position = new Vector3(0, -i, 0);
            row.GetComponent<UIScoreListEntry>().nameTMP = Text("Name");
            row.GetComponent<UIScoreListEntry>().scoreTMP = Text("Score");
        }
        return Add<UIScoreListController>("List", c => {
            Host.Set(c, "PlayerInfosList", _infos);
            Host.Set(c, "scoreList", _scores);
        }, list);
    }

    /// <summary>
    /// Reads every row in child order as name:score.
    /// </summary>
    private static string Rows(UIScoreListController list) => string.Join(" ", Enumerable.Range(0, list.transform.childCount)
        .Select(i => list.transform.GetChild(i).GetComponent<UIScoreListEntry>()).Select(e => e.nameTMP.text + ":" + e.scoreTMP.text));

    [Fact]
    public void PhotoScoresTheClosestAndFliesTheirLabelsToTheirRows() {
        UIScoreListController list = ScoreList(0, 0, 0, 0, 0, 0, 0);
        var photoTaken = Asset<SimpleEventSO>();
        var holder = new GameObject("Labels");
        for (int i = 0; i < 5; i++) {
            var label = new GameObject("Label" + (i + 1), typeof(RectTransform), typeof(TMP_Text));
            label.transform.parent = holder.transform;
            label.transform.localScale = Vector3.zero;
        }
        var camera = new GameObject("Camera", typeof(Camera));
        camera.transform.position = new Vector3(0, 0, -10);
        var distances = Asset<FloatListVariable>();
        var players = Asset<TransformListVariable>();
        players.v = Names.Select((n, i) => new GameObject(n) { transform = { position = new Vector3(i, 0, 0) } }.transform).ToList();
        UIScoreManager manager = Add<UIScoreManager>("Scores", m => {
            m.photoTaken = photoTaken;
            m.scoreList = _scores;
            m.distanceList = distances;
            m.playerTransforms = players;
            m.playerInfosList = _infos;
            m.popTextHolder = holder.transform;
            m.scoreListController = list;
            m.renderTextureCamera = camera.GetComponent<Camera>();
        });
        manager.ResetLists();
        Assert.Equal(new float[7], distances.v);
        // Distances by player id: player 2 is closest at 10, then player 0 at 30, 3 at 40, 4 at 50
        // and 5 at 60. Players 6 and 1 are farthest.
        distances.v = new() { 30, 150, 10, 40, 50, 60, 70 };

        // The five closest players get 5 down to 1 points in distance order and the rest get 0,
        // giving {4, 0, 5, 3, 2, 1, 0}. The last label carries the top scorer, player 2, with a
        // gradient built from that player's colour.
        photoTaken.Raise();
        Assert.Equal(new[] { 4, 0, 5, 3, 2, 1, 0 }, _scores.v);
        Transform top = holder.transform.GetChild(4);
        Assert.Equal("(38.00, 470.40)", ((RectTransform)top).anchoredPosition.ToString());
        Assert.Equal(new VertexGradient(_infos[2].color.Lighter(), _infos[2].color.Darker(), _infos[2].color, Color.white), top.GetComponent<TMP_Text>().colorGradient);
        // At 1.7 s the label has popped to full size, and the rows still show the old scores.
        Host.Run(1.7f);
        Assert.Equal(Vector3.one, top.localScale);
        Assert.Equal("Me:0 Bot1:0 Bot2:0 Bot3:0 Bot4:0 Bot5:0 Bot6:0", Rows(list));

        // A second later the rows are re-bound in ascending score order, and the label has reached
        // y = −2, the row player 2 held before the re-bind. 0.2 s after that the label has shrunk
        // back to zero.
        Host.Run(1f);
        Assert.Equal(new Vector3(0, -2, 0).ToString(), top.position.ToString());
        Assert.Equal("Bot1:0 Bot6:0 Bot5:1 Bot4:2 Bot3:3 Me:4 Bot2:5", Rows(list));
        Host.Run(0.2f);
        Assert.Equal(Vector3.zero.ToString(), top.localScale.ToString());
    }

    [Fact]
    public void ScoreListBindsRowsByAscendingScoreAndHighlightsPlayerZero() {
        // Scores 7, 2 and 9 bind in ascending order, so the local player (id 0) lands on the
        // middle row, child 1.
        UIScoreListController list = ScoreList(7, 2, 9);
        Assert.Equal("Bot1:2 Me:7 Bot2:9", Rows(list));
        UIScoreListEntry me = list.GetEntryByID(0).GetComponent<UIScoreListEntry>();
        UIScoreListEntry bot = list.GetEntryByID(1).GetComponent<UIScoreListEntry>();
        Assert.Same(list.transform.GetChild(1), me.transform);
        // The local player's row uses font size 48 and their own colour for the score. Other rows
        // use size 40 and a lighter colour for the name.
        Assert.Equal((48f, _infos[0].color), (me.nameTMP.fontSize, me.scoreTMP.color));
        Assert.Equal((40f, _infos[1].color.Lighter()), (bot.scoreTMP.fontSize, bot.nameTMP.color));
    }

    /// <summary>
    /// Builds four rank rows with arrows starting at zero scale, plus the fourth-rank text and the
    /// reward variable. SetPanel runs once the private fields are set.
    /// </summary>
    private (UIRankingPanel panel, UIRankingPanel.UIPlayerRank[] rows, TMP_Text fourth, IntVariable reward) Ranking(params int[] scores) {
        _scores.v = scores.ToList();
        var rows = Enumerable.Range(0, 4).Select(i => new UIRankingPanel.UIPlayerRank {
            bgImg = new GameObject("Bg", typeof(Image)).GetComponent<Image>(),
            avatar = new GameObject("Avatar", typeof(Image)).GetComponent<Image>(),
            arrow = new GameObject("Arrow") { transform = { localScale = Vector3.zero } }.transform,
            nameText = Text("Name"),
            scoreText = Text("Score")
        }).ToArray();
        TMP_Text fourth = Text("Fourth");
        var reward = Asset<IntVariable>();
        UIRankingPanel panel = Add<UIRankingPanel>("Ranking", p => {
            Host.Set(p, "fourthRankText", fourth);
            Host.Set(p, "playerRanks", rows);
            Host.Set(p, "scoreList", _scores);
            Host.Set(p, "PlayerInfosList", _infos);
            Host.Set(p, "endingChestReward", reward);
        }, new GameObject("Ranking", typeof(RectTransform)));
        panel.SetPanel();
        return (panel, rows, fourth, reward);
    }

    private static string Names4(UIRankingPanel.UIPlayerRank[] rows) => string.Join(" ", rows.Select(r => r.nameText.text + ":" + r.scoreText.text));

    [Fact]
    public void RankingFillsTheTopFourAndRewardsTheLocalPlayer() {
        // The top four are listed by descending score. In each case the expected reward is three
        // times the local player's score: 4 gives 12 here, and 0 gives 0 and 3 gives 9 in the next
        // test.
        var (panel, rows, fourth, reward) = Ranking(4, 0, 5, 3, 2, 1, 0);
        Assert.Equal("Bot2:5 Me:4 Bot3:3 Bot4:2", Names4(rows));
        Assert.Equal("4", fourth.text);
        Assert.Equal(12, reward.v);
        // The local player's row takes their colour. Its arrow and the panel both scale in from
        // zero within 2 s.
        Assert.Equal(_infos[0].color, rows[1].bgImg.color);
        Assert.Equal(Vector3.zero, rows[1].arrow.localScale);
        Assert.Equal(Vector3.zero, panel.transform.localScale);
        Host.Run(2f);
        Assert.Equal(Vector3.one.ToString(), rows[1].arrow.localScale.ToString());
        Assert.Equal(Vector3.one.ToString(), panel.transform.localScale.ToString());
    }

    [Fact]
    public void LocalPlayerBelowFourthTakesRowFourAndGoesAheadOfATie() {
        // The local player, last with 0, takes the fourth row, and the fourth-rank text shows
        // their rank, 6.
        var (_, rows, fourth, reward) = Ranking(0, 5, 4, 3, 2, 1);
        Assert.Equal("Bot1:5 Bot2:4 Bot3:3 Me:0", Names4(rows));
        Assert.Equal("6", fourth.text);
        Assert.Equal(0, reward.v);

        (_, rows, fourth, reward) = Ranking(3, 3, 5);
        // With a tie at 3, the local player is listed ahead of Bot1.
        Assert.Equal("Bot2:5 Me:3 Bot1:3", Names4(rows.Take(3).ToArray()));
        Assert.Equal(9, reward.v);
    }

    [Fact]
    public void PhotoPopsInHoldsPopsOutThenVibrates() {
        var takePhoto = Asset<SimpleEventSO>();
        var photo = new GameObject("Photo") { transform = { localScale = Vector3.zero } };
        Add<UIPictureManager>("Photo", p => {
            Host.Set(p, "takePhotoEvent", takePhoto);
            Host.Set(p, "vibrationManager", Asset<ScriptableVibrationManager>());
        }, photo);

        // The photo is at full size by 2.3 s, with no vibration yet. By 2.9 s it has shrunk to
        // zero and exactly one vibration is logged.
        takePhoto.Raise();
        Host.Run(2.3f);
        Assert.Equal(Vector3.one.ToString(), photo.transform.localScale.ToString());
        Assert.DoesNotContain("Vibrate", Host.Log);
        Host.Run(0.6f);
        Assert.Equal(Vector3.zero.ToString(), photo.transform.localScale.ToString());
        Assert.Equal("Vibrate", Host.Log.Single());
    }

    [Fact]
    public void SizeTweensZoomAndSnap() {
        UISizeDeltaTweener tweener = Add<UISizeDeltaTweener>("Panel", null, new GameObject("Panel", typeof(RectTransform)));
        var rect = (RectTransform)tweener.transform;
        Host.Run(0.02f);

        // Zoom tweens sizeDelta from (0, 0) toward the target, so halfway through a 1 s linear
        // tween it reads (100, 50).
        tweener.Zoom(new Vector2(200, 100), 1, Ease.Linear);
        Host.Run(0.5f);
        Assert.Equal("(100.00, 50.00)", rect.sizeDelta.ToString());
        Host.Run(0.6f);
        // ZoomToFixed is expected to end on its last argument, (50, 50), not on the first size.
        // FixedToZoom jumps at once to its first size and then tweens to the second: (10, 10),
        // then (15, 15) at half time.
        tweener.ZoomToFixed(new Vector2(300, 300), 0.5f, Ease.Linear, new Vector2(50, 50));
        Host.Run(0.6f);
        Assert.Equal("(50.00, 50.00)", rect.sizeDelta.ToString());
        tweener.FixedToZoom(new Vector2(10, 10), new Vector2(20, 20), 1, Ease.Linear);
        Assert.Equal("(10.00, 10.00)", rect.sizeDelta.ToString());
        Host.Run(0.5f);
        Assert.Equal("(15.00, 15.00)", rect.sizeDelta.ToString());
    }

    [Fact]
    public void ButtonClickPlaysItsAnimationUnlessDisabled() {
        ButtonAnimator animator = Add<ButtonAnimator>("Button", b => {
            var animation = b.GetComponent<DOTweenAnimation>();
            animation.endValue = new Vector3(2, 2, 2);
            animation.easeType = Ease.Linear;
        });
        Button button = animator.GetComponent<Button>();

        // The click scales toward (2, 2, 2), reaching 1.5 at half a second. Once the component is
        // disabled, a click starts nothing new, so the scale stays at 2.
        button.onClick.Invoke();
        Host.Run(0.5f);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f).ToString(), animator.transform.localScale.ToString());
        Host.Run(0.6f);
        animator.enabled = false;
        button.onClick.Invoke();
        Host.Run(0.5f);
        Assert.Equal(new Vector3(2, 2, 2).ToString(), animator.transform.localScale.ToString());
    }

    [Fact]
    public void ToggleClickFlipsIt() {
        ToggleExtensions toggle = Add<ToggleExtensions>("Toggle");
        Host.Run(0.02f);
        // Each Click flips isOn from its current state.
        toggle.Click();
        Assert.True(toggle.GetComponent<Toggle>().isOn);
        toggle.Click();
        Assert.False(toggle.GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void PickRandomLeavesDistinctNamesOfThePool() {
        UsernameList names = Asset<UsernameList>();

        // PickRandom yields distinct names: 5 when asked for 5, none for 0. For a count far above
        // the pool size it yields no duplicates, and a known name from the pool is present.
        names.PickRandom(5);
        Assert.Equal(5, names.randomPicks.Distinct().Count());

        names.PickRandom(0);
        Assert.Empty(names.randomPicks);

        names.PickRandom(100000);
        Assert.Equal(names.randomPicks.Count, names.randomPicks.Distinct().Count());
        Assert.Contains("Zymurgy", names.randomPicks);
    }
}
