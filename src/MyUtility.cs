/*
 * Static helpers: a fixed screen scale of 1, plus Android-only vibration and sharing that call
 * static methods of a Java plugin class through AndroidJavaClass.
 */
using UnityEngine;

public class MyUtility
{
    public static float ScreenScale()
    {
        return 1;
    }
    public static void Shake(int type = 1)
    {
        // Vibration is skipped when the saved Shake setting parses as false; a missing setting
        // defaults to on.
        if (!GameDataManager.GetSerializeData(AppConst.GameGlobalFile, AppConst.KeyShake, true.ToString()).ToBool())
        {
            return;
        }
        using (var pluginClass = new AndroidJavaClass("com.talletra.unitytool.UnityTool"))
        {
            pluginClass.CallStatic("Shake");
        }
    }
    public static void Share()
    {
        // Only the path of ScreenShot.jpg in persistentDataPath is passed on; the file is not
        // written here.
        string path = Application.persistentDataPath + "/ScreenShot.jpg";
        using (var pluginClass = new AndroidJavaClass("com.talletra.unitytool.UnityTool"))
        {
            pluginClass.CallStatic("Share", "", "", path);
        }
    }
}
