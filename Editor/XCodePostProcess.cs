using UnityEditor.Callbacks;
using UnityEditor;
using UnityEngine;

#if UNITY_IOS && UNITY_EDITOR
using UnityEditor.iOS.Xcode;

public class XCodePostProcess
{
    [PostProcessBuild(1)]
    public static void OnPostprocessBuild(BuildTarget target, string path)
    {
        // 保存路径
        string plistPath = path + "/Info.plist";
        // 初始化PlistDocument对象
        PlistDocument plist = new PlistDocument();
    
        // 导入plist文件
        plist.ReadFromFile(plistPath);
    
        // 获取到的plist文件中的参数集合
        PlistElementDict infoDic = plist.root;
        infoDic.SetBoolean("ITSAppUsesNonExemptEncryption", false);
        infoDic.SetBoolean("UIViewControllerBasedStatusBarAppearance", false);
        infoDic.SetString("CFBundleShortVersionString", Application.version);
        
    
        //最后将信息写入plist
        plist.WriteToFile(plistPath);
    }
}
#endif
