using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game's asset bundles from StreamingAssets and hands out their assets by name.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    private static AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }

    private Dictionary<AssetBundleNames, AssetBundle> m_AssetBundleDic = new Dictionary<AssetBundleNames, AssetBundle>();
    private int m_LoadingCount;

    /// <summary>
    /// True while any bundle is still loading.
    /// </summary>
    public bool IsLoadAseetBundle
    {
        get { return m_LoadingCount > 0; }
    }

    public void Init()
    {
        m_AssetBundleDic.Clear();
        m_LoadingCount = 0;
    }

    public void LoadAssetBundleAsync(AssetBundleNames bundleName)
    {
        m_LoadingCount++;
        StartCoroutine(LoadAssetBundle(bundleName));
    }

    private IEnumerator LoadAssetBundle(AssetBundleNames bundleName)
    {
        AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(Application.streamingAssetsPath + "/" + bundleName);
        yield return request;
        if (request.assetBundle == null)
        {
            Debug.LogError("AssetBundle " + bundleName + " failed to load");
        }
        else
        {
            m_AssetBundleDic[bundleName] = request.assetBundle;
        }
        m_LoadingCount--;
    }

    /// <summary>
    /// Null when the bundle is not loaded or holds no such asset.
    /// </summary>
    public T LoadAsset<T>(AssetBundleNames bundleName, string assetName) where T : Object
    {
        AssetBundle assetBundle;
        if (!m_AssetBundleDic.TryGetValue(bundleName, out assetBundle))
        {
            return null;
        }
        return assetBundle.LoadAsset<T>(assetName);
    }
}
