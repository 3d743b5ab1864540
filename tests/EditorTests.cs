/*
 * Tests the editor-side code: the event-listener inspector, the inspector for a BetterEvent field,
 * creating variable assets by name, two property drawers, and the iOS post-build step that
 * rewrites Info.plist. Each test builds scene objects and assets with the SceneTest helpers Add
 * and Asset. It queues clicks and choices on Host, draws an inspector, and then checks the lines
 * Host recorded in Drawn and the state left on the objects. Host.Click and Host.Choose are used up
 * by the next matching button or field, so they must be set before the Draw they are meant for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Claunia.PropertyList;
using Sirenix.OdinInspector.Editor;
using UnityEditor;
using UnityEngine;
using UnityReusables.ScriptableObjects.Events;
using UnityReusables.ScriptableObjects.Variables;
using UnityReusables.Scripts.Editor;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// A component holding a BetterEvent, as a scene script would.
/// </summary>
public class Caller : MonoBehaviour {
    /// <summary>
    /// Each method that onCall invokes adds a line to calls, so the tests can check both the order
    /// of calls and the argument values.
    /// </summary>
    public BetterEvent onCall = new();
    public readonly List<string> calls = new();
    public void Ping() => calls.Add("Ping");
    public void Hit(int amount) => calls.Add("Hit " + amount);
    public void Pair(int number, string text) => calls.Add("Pair " + number + " " + text);
    /// <summary>
    /// Take has only an out parameter, and the popup test expects it to be missing from the methods
    /// offered.
    /// </summary>
    public void Take(out int number) => number = 0;
}

public class EditorTests : SceneTest {
    /// <summary>
    /// Drawn is cleared before each draw, so an assertion sees only the lines from this one pass.
    /// </summary>
    private static void Draw(Editor editor) {
        Host.Drawn.Clear();
        editor.OnInspectorGUI();
    }

    [Fact]
    public void ListenerInspectorQueriesTheRegistryThenDrawsTheFields() {
        // Every listener component gets an editor with the same name, with Editor in place of
        // Component; for example BoolPEventListenerComponent gives BoolPEventListenerEditor.
        foreach (Type type in typeof(BoolPEventListenerComponent).Assembly.GetTypes().Where(t => t.Name.EndsWith("PEventListenerComponent"))) {
            Assert.Equal(type.Name.Replace("Component", "Editor"), Editor.CreateEditor(new GameObject().AddComponent(type)).GetType().Name);
        }
        var heard = Asset<PEventSO<int>>();
        // A second int event that the listener does not hold, so the refreshed list must contain
        // heard alone.
        Asset<PEventSO<int>>();
        IntPEventListenerComponent listener = Add<IntPEventListenerComponent>("Listener", l => l.gameEvents.Add(heard));
        Editor editor = Editor.CreateEditor(listener);

        Host.Click("Refresh");
        Draw(editor);
        Assert.Equal(new[] { heard }, listener.listenedEvents);
        Assert.Equal(new[] { "Button Refresh", "Splitter", "Field gameEvents = 1 items" }, Host.Drawn.Take(3));
        Assert.Equal("Field listenedEvents = 1 items", Host.Drawn.Last());

        // Once the listener's object is destroyed, the editor draws nothing at all.
        Object.Destroy(listener.gameObject);
        Draw(editor);
        Assert.Empty(Host.Drawn);
    }

    /// <summary>
    /// The click opens Host.Popup for the entry whose button has that label; the path is picked and
    /// confirmed, then a redraw shows the new pick on that button.
    /// </summary>
    private static void Pick(Editor editor, string button, string path) {
        Host.Click(button);
        Draw(editor);
        Host.Popup.Pick("Caller  (Caller (Caller))/" + path);
        Host.Popup.Confirm();
        Draw(editor);
    }

    [Fact]
    public void EachEntryCallsItsLatestPickWithItsArgumentAndChosenCallState() {
        Caller caller = Add<Caller>("Caller");
        Editor editor = Editor.CreateEditor(caller);
        Draw(editor);
        Assert.Equal(new[] { "Script Caller", "Label onCall", "Rect RGBA(1.000, 0.212, 0.212, 0.500)", "Button +" }, Host.Drawn.Take(4));

        Add<Caller>("Caller");
        Host.Click("+");
        Draw(editor);
        Host.Click("+");
        Draw(editor);
        // With two entries, the first None button drawn takes the click, so this popup and the Hit
        // picked below belong to entry 0.
        Host.Click("None");
        Draw(editor);
        Assert.Equal(new[] { "Label onCall", "Popup RuntimeOnly", "Button None", "Popup RuntimeOnly", "Button None", "Rect RGBA(1.000, 0.212, 0.212, 0.500)" }, Host.Drawn.Skip(1).Take(6));
        Host.Drawn.Clear();
        Host.Popup.Draw();
        Assert.Contains("Item Caller  (Caller (Caller))/Ping", Host.Drawn);
        Assert.Contains("Item Caller  (Caller (Caller))/Hit (2)", Host.Drawn);
        Assert.DoesNotContain(Host.Drawn, item => item.Contains("/Take"));
        Host.Popup.Pick("Caller  (Caller (Caller))/Hit");
        Host.Popup.Confirm();
        Assert.Null(Host.Popup);

        // Entry 0 now shows its method, so the only None button left is entry 1's, and Ping goes
        // there; the next line replaces that Ping with Pair.
        Pick(editor, "None", "Ping");
        Pick(editor, "Caller (Caller)/Ping", "Pair");
        ((OdinEditor)editor).Tree.GetPropertyAtUnityPath("onCall.value.Array.data[0]").Children["Argument"].Value = 7;
        // The first call-state popup drawn takes the choice, which is why entry 0's callState
        // changes.
        Host.Choose(CallState.EditorAndRuntime);
        Draw(editor);
        Assert.Contains("Button Caller (Caller)/Hit", Host.Drawn);
        Assert.Contains("Label amount = 7", Host.Drawn);
        Assert.Equal(CallState.EditorAndRuntime, caller.onCall.value[0].callState);
        caller.onCall.Invoke();
        // Entry 0 calls Hit with the 7 set above; entry 1 calls Pair with argument values that
        // were never set.
        Assert.Equal(new[] { "Hit 7", "Pair 0 " }, caller.calls);

        // With entry 0 off, a second Invoke runs only Pair.
        Host.Choose(CallState.Off);
        Draw(editor);
        caller.onCall.Invoke();
        Assert.Equal(new[] { "Hit 7", "Pair 0 ", "Pair 0 " }, caller.calls);
        // Invoking entry 1's own unityEvent runs its picked method once more, which brings calls
        // to 4.
        caller.onCall.value[1].unityEvent.Invoke();
        Assert.Equal(4, caller.calls.Count);
        // Every property begun during these draws has also been ended.
        Assert.Empty(Host.OpenProperties);
    }

    [Fact]
    public void ArgumentRowsFollowTheParametersOfTheSlotInUse() {
        Caller caller = Add<Caller>("Caller");
        Editor editor = Editor.CreateEditor(caller);
        Host.Click("+");
        Draw(editor);
        // Each call clicks the button that shows the current pick, so the labels used below follow
        // the previous pick: None, then Ping, then Hit.
        PropertyChildren Rows(string button, string method) {
            Pick(editor, button, method);
            return ((OdinEditor)editor).Tree.GetPropertyAtUnityPath("onCall.value.Array.data[0]").Children;
        }

        Assert.Empty(Rows("None", "Ping"));
        Assert.Equal("Argument", Rows("Caller (Caller)/Ping", "Hit").Single().Name);
        PropertyChildren pair = Rows("Caller (Caller)/Hit", "Pair");
        Assert.Equal(new[] { "ArgumentA", "ArgumentB" }, pair.Select(row => row.Name));
        // ArgumentB is set before ArgumentA; each row keeps its own value, as the Invoke result
        // "Pair 3 x" shows.
        pair["ArgumentB"].Value = "x";
        pair["ArgumentA"].Value = 3;
        Assert.Equal(3, pair["ArgumentA"].Value);
        caller.onCall.Invoke();
        Assert.Equal(new[] { "Pair 3 x" }, caller.calls);
    }

    [Fact]
    public void CreateMyAssetFindsByNameElseCreates() {
        IntVariable maxSpeed = BaseVariableDrawer<IntVariable>.CreateMyAsset("MaxSpeed");
        IntVariable speed = BaseVariableDrawer<IntVariable>.CreateMyAsset("Speed");
        // The asset path is built as _Instances/<full type name>_<name>.asset, so the same name
        // under a different type gives a different path.
        Assert.Same(speed, AssetDatabase.LoadAssetAtPath<IntVariable>("Assets/ScriptableObjects/Variables/_Instances/UnityReusables.ScriptableObjects.Variables.IntVariable_Speed.asset"));
        Assert.NotSame(maxSpeed, speed);
        // A second request with the same name returns the stored asset instead of creating a new
        // one.
        Assert.Same(speed, BaseVariableDrawer<IntVariable>.CreateMyAsset("Speed"));
        Assert.NotNull(BaseVariableDrawer<BoolVariable>.CreateMyAsset("Speed"));

        new MonoScriptPropertyDrawer().OnGUI(new Rect(), new SerializedProperty { propertyPath = "script" }, GUIContent.none);
        Assert.Equal("PropertyField script with children", Host.Drawn.Single());
    }

    [Fact]
    public void VariableAndTagDrawersDrawTheirFields() {
        FuncOrModHolder holder = Add<FuncOrModHolder>("Loot", h => {
            h.funcOrMod = Asset<BoolVariable>();
            h.playerTag = "Player";
        });
        Host.Choose("Enemy");
        Draw(Editor.CreateEditor(holder));
        // The tag field line shows Player, the value before the choice; only the field afterwards
        // holds Enemy.
        Assert.Equal(new[] { "Script FuncOrModHolder", "Field funcOrMod = BoolVariable", "TagField playerTag = Player", "Field onLoot = " }, Host.Drawn);
        Assert.Equal("Enemy", holder.playerTag);
    }

    [Fact]
    public void PostBuildSetsThePlistKeysAndKeepsTheOthers() {
        string folder = Directory.CreateTempSubdirectory().FullName;
        var plist = new NSDictionary { { "CFBundleName", "Game" }, { "ITSAppUsesNonExemptEncryption", true } };
        PropertyListParser.SaveAsXml(plist, new FileInfo(folder + "/Info.plist"));
        // Application.version is a static field that Host.Reset leaves as it is, so later tests in
        // the same process read 2.3.
        Application.version = "2.3";

        XCodePostProcess.OnPostprocessBuild(BuildTarget.iOS, folder);
        var written = (NSDictionary)PropertyListParser.Parse(folder + "/Info.plist");
        Assert.Equal("Game", written["CFBundleName"].ToString());
        Assert.Equal("2.3", written["CFBundleShortVersionString"].ToString());
        // The step overwrites the existing true, keeps CFBundleName, takes the version from
        // Application.version and adds the status-bar key as false.
        Assert.False(((NSNumber)written["ITSAppUsesNonExemptEncryption"]).ToBool());
        Assert.False(((NSNumber)written["UIViewControllerBasedStatusBarAppearance"]).ToBool());
    }
}
