/*
 * Opens UI windows by WindowName. The first open loads the prefab of the same name from the
 * prefabs bundle, instantiates it under the UIRoot panel that matches the window's m_Depth, caches
 * it and calls Init once; every open then calls OnOpen. Windows are never destroyed here, so
 * closing only calls OnClose on the cached instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            }
            return m_Instance;
        }
    }
    private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    public void Init()
    {

    }
    public T OpenWindow<T>(WindowName widnowName) where T : WindowBase
    {
        WindowBase windowBase;
        if (!m_WindowDic.TryGetValue(widnowName, out windowBase))
        {
            GameObject go = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, widnowName.ToString());
            windowBase = GameObject.Instantiate(go).GetComponent<WindowBase>();
            windowBase.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)windowBase.m_Depth], false);
            m_WindowDic.Add(widnowName, windowBase);
            windowBase.Init();
        }
        windowBase.OnOpen();
        // The cast throws InvalidCastException if T does not match the WindowBase component on the
        // prefab.
        return (T)windowBase;
    }
    public void CloseWindow(WindowName windowName)
    {
        if (!m_WindowDic.TryGetValue(windowName, out WindowBase windowBase))
        {
            return;
        }
        windowBase.OnClose();
    }
    public T GetWindow<T>(WindowName windowName) where T : WindowBase
    {
        if (!m_WindowDic.TryGetValue(windowName, out WindowBase windowBase))
        {
            // Null means the window has never been opened, which callers such as
            // IAPManager.OnInitialized check for.
            return null;
        }
        return (T)windowBase;
    }
}
