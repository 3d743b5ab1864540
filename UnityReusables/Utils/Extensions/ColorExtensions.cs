using UnityEngine;

namespace UnityReusables.Utils.Extensions {
    public static class ColorExtensions {
        private const float Amount = 0.3f;

        /// <summary>
        /// Moves each channel a part of the way towards white, keeping the alpha.
        /// </summary>
        public static Color Lighter(this Color color) {
            return new Color(color.r + (1 - color.r) * Amount, color.g + (1 - color.g) * Amount, color.b + (1 - color.b) * Amount, color.a);
        }

        /// <summary>
        /// Moves each channel a part of the way towards black, keeping the alpha.
        /// </summary>
        public static Color Darker(this Color color) {
            return new Color(color.r * (1 - Amount), color.g * (1 - Amount), color.b * (1 - Amount), color.a);
        }
    }
}
