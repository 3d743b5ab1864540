using System;
using System.Collections.Generic;

/// <summary>
/// An event whose entries each call a method picked in the inspector, with stored arguments.
/// </summary>
[Serializable]
public class BetterEvent {
    public List<BetterEventEntry> value = new List<BetterEventEntry>();

    public void Invoke() {
        foreach (BetterEventEntry entry in value) {
            entry.Invoke();
        }
    }
}
