/*
 * Boots the game. Awake starts asynchronous loads of every asset bundle listed in
 * AssetBundleNames, and a coroutine polls each frame until AssetBundleManager reports that loading
 * has finished. Only then does Init create the UI root and initialize the managers in a fixed
 * order, before it opens the game window and starts the main music.
 */
using System.Collections;
using UnityEngine;
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }
    private void Awake()
    {
        Instance = this;
        Application.runInBackground = true;
        Application.targetFrameRate = 60;
        AssetBundleManager.Instance.Init();
        int[] values = (int[])System.Enum.GetValues(typeof(AssetBundleNames));
        for (int i = 0; i < values.Length; i++)
        {
            AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)values[i]);
        }
        // Init loads prefabs and text assets from the bundles, so it must not run before they are
        // ready.
        StartCoroutine(WaitForLoadAllAssetBundles());
    }
    public void Init()
    {
        // UIRoot comes first because WindowManager.OpenWindow parents each window under UIRoot
        // panels, and GameDataManager is initialized before the managers that read saved settings
        // in their own Init.
        GameObject uiRoot = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "UIRoot");
        GameObject.Instantiate(uiRoot).GetComponent<UIRoot>().Init();
        GameDataManager.Init();
        LanguageManager.Instance.Init();
        WindowManager.Instance.Init();
        SoundManager.Instance.Init();
        IAPManager.Instance.Init();
        AdManager.Instance.Init();
        WindowManager.Instance.OpenWindow<Window_Game>(WindowName.Window_Game);
        SoundManager.Instance.PlayBGM(SoundName.bgm_main);
        for (int i = 0; i < 3; i++)
        {
            // On every start this writes "True" to keys L0H0 to L0H2 and L1H0 to L1H4, overwriting
            // whatever was saved there.
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "L0H" + i, true.ToString());
        }
        for (int i = 0; i < 5; i++)
        {
            GameDataManager.SetSerializeData(AppConst.GameGlobalFile, "L1H" + i, true.ToString());
        }
    }
    private IEnumerator WaitForLoadAllAssetBundles()
    {
        while (AssetBundleManager.Instance.IsLoadAseetBundle)
        {
            yield return 0;
        }
        Init();
    }
}
