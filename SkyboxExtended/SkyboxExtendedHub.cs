/*
 * Adds an editor menu command that opens this window class as a dockable tab, or focuses it if
 * already open.
 */
using UnityEditor;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SkyboxExtendedHub : EditorWindow
{
    [MenuItem("Window/NORSAZA/Skybox Cubemap Extended/Hub", false, 1070)]
    public static void ShowWindow()
    {
        EditorWindow.GetWindow(typeof(SkyboxExtendedHub), false, "BLK Hub");
    }
}
