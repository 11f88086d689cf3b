/*
 * Runs delayed and repeated callbacks as coroutines on one component attached to the GameManager
 * object. A call given a key is registered in a dictionary, so a later call with the same key, or
 * Remove, can stop it. Each coroutine removes its own key when it ends. Calls made without a key
 * cannot be cancelled one at a time, only all together through RemoveAll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineManager : MonoBehaviour
{
    private static CoroutineManager m_Instance;
    public static CoroutineManager Instance
    {
        get
        {
            if(m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
            }
            return m_Instance;
        }
    }

    private Dictionary<string, Coroutine> m_CoroutineDic = new Dictionary<string, Coroutine>();

    /// <summary>
    /// Keys that are not registered are ignored.
    /// </summary>
    public void Remove(string key)
    {
        Coroutine coroutine;
        if (m_CoroutineDic.TryGetValue(key, out coroutine))
        {
            StopCoroutine(coroutine);
            m_CoroutineDic.Remove(key);
        }
    }

    /// <summary>
    /// Stops keyed and unkeyed coroutines alike on this component.
    /// </summary>
    public void RemoveAll()
    {
        StopAllCoroutines();
        m_CoroutineDic.Clear();
    }

    public void Repeat(float interval, int times, Action callBack, Action finishCallBack, string key = null)
    {
        // A newer call with the same key cancels the older one. It is stopped first, as with times of
        // zero or less the new coroutine ends, and is not registered, before StartCoroutine returns.
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
        }
        var coroutine = StartCoroutine(RepeatCoroutine(interval, times, callBack, finishCallBack, key));
        if (!string.IsNullOrEmpty(key) && times > 0)
        {
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    public void DelayFrame(Action callBack, string key = null)
    {
        // StartCoroutine runs only up to the first yield, which always comes before the callback.
        // The older entry with this key is therefore stopped and replaced before the new coroutine
        // can finish and try to remove itself.
        var coroutine = StartCoroutine(DelayFrameCoroutine(callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    public void DelayTime(float delayTime, Action callBack, string key = null)
    {
        var coroutine = StartCoroutine(DelayTimeCoroutine(delayTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    /// <summary>
    /// Waits in unscaled time, so the callback fires even while timeScale is 0, whereas DelayTime
    /// would stall.
    /// </summary>
    public void DelayRealTime(float delayRealTime, Action callBack, string key = null)
    {
        var coroutine = StartCoroutine(DelayRealTimeCoroutine(delayRealTime, callBack, key));
        if (!string.IsNullOrEmpty(key))
        {
            Remove(key);
            m_CoroutineDic.Add(key, coroutine);
        }
    }

    private IEnumerator DelayFrameCoroutine(Action callBack, string key)
    {
        yield return null;
        callBack();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }
    private IEnumerator DelayTimeCoroutine(float delayTime, Action callBack, string key)
    {
        yield return new WaitForSeconds(delayTime);
        callBack();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }
    private IEnumerator DelayRealTimeCoroutine(float delayTime, Action callBack, string key)
    {
        yield return new WaitForSecondsRealtime(delayTime);
        callBack();
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
    }
    /// <summary>
    /// Calls first, then waits: with times 3 and interval 2, it calls at 0, 2 and 4 seconds and
    /// finishes at 6. The finish callback runs after the key is released. For times of zero or less
    /// it runs at once.
    /// </summary>
    private IEnumerator RepeatCoroutine(float interval, int times, Action callBack, Action finishCallBack, string key)
    {
        var wait = new WaitForSeconds(interval);
        for (int i = 0; i < times; i++)
        {
            callBack();
            yield return wait;
        }
        if (!string.IsNullOrEmpty(key))
        {
            m_CoroutineDic.Remove(key);
        }
        if (finishCallBack != null)
        {
            finishCallBack();
        }
    }
}
