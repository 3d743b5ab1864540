/*
 * Editor menu commands that each open a fixed web page in the default browser. Their priority
 * numbers order them within the same submenu and keep them below the hub entry.
 */
using UnityEditor;
using UnityEngine;

public static class SkyboxExtendedWindows
{
	[MenuItem("Window/NORSAZA/Skybox Cubemap Extended/Publisher Page", false, 8000)]
	public static void MoreAssets()
	{
		Help.BrowseURL("https://store.example/publishers/00000?aid=AFFILIATE_ID");
	}

	[MenuItem("Window/NORSAZA/Skybox Cubemap Extended/Discord Server", false, 8001)]
	public static void Discord()
	{
		Help.BrowseURL("https://chat.example/invite");
	}

	[MenuItem("Window/NORSAZA/Skybox Cubemap Extended/Documentation", false, 8002)]
	public static void Documentation()
	{
		Help.BrowseURL("https://docs.example/skybox-cubemap-extended/");
	}

	[MenuItem("Window/NORSAZA/Skybox Cubemap Extended/Changelog", false, 8003)]
	public static void Changelog()
	{
		Help.BrowseURL("https://docs.example/skybox-cubemap-extended/");
	}

	/// <summary>
	/// Priority 9999 puts this entry last. The gap from 8003 is more than ten, so Unity draws a
	/// separator above it.
	/// </summary>
	[MenuItem("Window/NORSAZA/Skybox Cubemap Extended/Write A Review", false, 9999)]
    public static void WriteAReview()
	{
		Application.OpenURL("https://store.example/packages/skybox-cubemap-extended");
	}
}
