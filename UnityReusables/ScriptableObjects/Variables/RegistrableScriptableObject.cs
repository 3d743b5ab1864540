using System.Collections.Generic;
using UnityEngine;

namespace UnityReusables.ScriptableObjects.Variables {
    /// <summary>
    /// An asset that adds itself to a registry while it is loaded, so that editor tools can list every
    /// loaded instance.
    /// </summary>
    public abstract class RegistrableScriptableObject : ScriptableObject {
        public static readonly List<RegistrableScriptableObject> registry = new List<RegistrableScriptableObject>();

        protected virtual void OnEnable() {
            if (!registry.Contains(this)) {
                registry.Add(this);
            }
        }

        protected virtual void OnDisable() {
            registry.Remove(this);
        }
    }
}
