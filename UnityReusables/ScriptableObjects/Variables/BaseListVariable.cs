/*
 * Exposes its list v through Count, an indexer and Add, all acting on that one list, so a bad
 * index throws as List does.
 */
using System.Collections.Generic;

namespace UnityReusables.ScriptableObjects.Variables {
    /// <summary>
    /// A shared list asset.
    /// </summary>
    public abstract class BaseListVariable<T> : RegistrableScriptableObject {
        public List<T> v = new List<T>();

        public int Count => v.Count;

        public T this[int index] {
            get => v[index];
            set => v[index] = value;
        }

        public void Add(T item) {
            v.Add(item);
        }
    }
}
