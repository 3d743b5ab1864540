using System;
using UnityEngine;
using UnityReusables.ScriptableObjects.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene.
/// </summary>
public abstract class SceneTest {
    protected SceneTest() {
        Host.Reset();
    }

    /// <summary>
    /// Adds a component to a new object as a loaded scene does: fields are set before Awake and OnEnable.
    /// </summary>
    protected static T Add<T>(string name, Action<T> setUp = null, GameObject go = null) where T : Component {
        go ??= new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        setUp?.Invoke(component);
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// A listener added at run time that counts the raises of the event.
    /// </summary>
    protected static int[] Counter(SimpleEventSO gameEvent) {
        var raised = new int[1];
        var listener = Add<SimpleEventListenerComponent>("Listener");
        listener.AddGameEvent(gameEvent);
        listener.AddCallback(() => raised[0]++);
        return raised;
    }

    protected static T Asset<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();
}
