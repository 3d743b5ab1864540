/*
 * Checks the skybox editor menu entries. Each menu path is read from the MenuItem attribute on its
 * method and executed through EditorApplication. The tests then inspect the windows that open and
 * the log entries that result.
 */
using System.Linq;
using System.Reflection;
using UnityEditor;
using UnityEngine;
using Xunit;

public class SkyboxTests : SceneTest {
    private static string PathOf(MethodInfo method) => method.GetCustomAttribute<MenuItem>().menuItem;

    [Fact]
    public void HubMenuItemOpensOneWindowAndReusesIt() {
        // Running the hub entry twice leaves a single hub window with the expected title.
        string hub = PathOf(typeof(SkyboxExtendedHub).GetMethod("ShowWindow"));
        Assert.True(EditorApplication.ExecuteMenuItem(hub));
        Assert.True(EditorApplication.ExecuteMenuItem(hub));
        Assert.Equal("BLK Hub", Assert.IsType<SkyboxExtendedHub>(Host.Windows.Single()).titleContent.text);
    }

    [Fact]
    public void ShaderInspectorOpensTheHub() {
        // Drawing the shader inspector with an empty property list opens the hub window.
        new SkyboxExtendedShaderGUI().OnGUI(new MaterialEditor(), new MaterialProperty[0]);
        Assert.True(EditorWindow.HasOpenInstances<SkyboxExtendedHub>());
    }

    [Fact]
    public void EachLinkOpensItsURL() {
        // Every menu-item method on the links class is run. The log must then hold exactly these
        // five Open URL entries.
        foreach (MethodInfo link in typeof(SkyboxExtendedWindows).GetMethods().Where(m => m.IsDefined(typeof(MenuItem)))) {
            Assert.True(EditorApplication.ExecuteMenuItem(PathOf(link)));
        }
        Assert.Equal(new[] {
            "https://store.example/publishers/00000?aid=AFFILIATE_ID", "https://chat.example/invite", "https://docs.example/skybox-cubemap-extended/",
            "https://docs.example/skybox-cubemap-extended/", "https://store.example/packages/skybox-cubemap-extended"
        }.Select(url => "Open URL " + url), Host.Log);
    }
}
