/*
 * Every inspector repaint opens or focuses the hub window instead of drawing any material
 * properties.
 */
using UnityEditor;
using UnityEngine;

public class SkyboxExtendedShaderGUI : ShaderGUI
{
	public override void OnGUI(MaterialEditor materialEditor, MaterialProperty[] props)
	{
		SkyboxExtendedHub.ShowWindow();
	}
}
