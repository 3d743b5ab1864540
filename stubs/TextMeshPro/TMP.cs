// Stand-in for TextMeshPro (TMPro): a text component holding what it would render.
using UnityEngine;

namespace TMPro {
    public struct VertexGradient {
        public Color topLeft, topRight, bottomLeft, bottomRight;

        public VertexGradient(Color topLeft, Color topRight, Color bottomLeft, Color bottomRight) {
            this.topLeft = topLeft;
            this.topRight = topRight;
            this.bottomLeft = bottomLeft;
            this.bottomRight = bottomRight;
        }
    }

    /// <summary>
    /// Concrete here; in TextMeshPro this class is abstract.
    /// </summary>
    public class TMP_Text : MonoBehaviour {
        public string text;
        public Color color = Color.white;
        public float fontSize = 36;
        public VertexGradient colorGradient;
    }
}
