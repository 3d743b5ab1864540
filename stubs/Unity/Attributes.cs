// Stand-in for the Unity engine (UnityEngine): the inspector and component attributes, and the empty
// namespaces that the scripts import (each holds one type of the real library, unused here).
using System;

namespace UnityEngine {
    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : PropertyAttribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>AddComponent adds the required type first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public sealed class CreateAssetMenuAttribute : Attribute {
        public string menuName;
    }
}

namespace UnityEngine.Serialization {
    public class FormerlySerializedAsAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager { }
}

namespace UnityEngine.Assertions {
    public static class Assert { }
}
