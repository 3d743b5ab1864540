/// <summary>
/// When an entry's call runs, as for a UnityEvent listener.
/// </summary>
public enum CallState {
    Off,
    EditorAndRuntime,
    RuntimeOnly
}
