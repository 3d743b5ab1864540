using System;
using System.Collections.Generic;
using System.Linq;
using UnityEditor;
using Object = UnityEngine.Object;

namespace UnityReusables.Utils {
    public static class SerializedAssetFinder {
        /// <summary>
        /// The paths of the assets of the type, or of a type derived from it unless exactType is set;
        /// nameFilter and searchInFolders narrow the search when given.
        /// </summary>
        public static List<string> FindAssetsOfType_AssetPath(Type type, string nameFilter, string[] searchInFolders, bool exactType) {
            return AssetDatabase.FindAssets("t:" + type.Name + " " + nameFilter, searchInFolders)
                .Select(AssetDatabase.GUIDToAssetPath)
                .Where(path => !exactType || AssetDatabase.LoadAssetAtPath<Object>(path).GetType() == type)
                .ToList();
        }
    }
}
