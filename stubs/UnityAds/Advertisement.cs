// Stand-in for Unity Ads (UnityEngine.Advertisements): Advertisement, IUnityAdsListener, ShowResult.
// No network is reached: once initialized every placement is ready unless NoFill is set (by the host
// or a test), and Show tells the listeners the ad started and finished at once. Shown records the
// placements shown, in order, for the host.

using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed = 0,
        Finished = 2
    }

    public interface IUnityAdsListener
    {
        void OnUnityAdsDidStart(string placementId);

        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        private static readonly List<IUnityAdsListener> m_Listeners = new List<IUnityAdsListener>();
        private static readonly List<string> m_Shown = new List<string>();
        private static bool m_Initialized;

        static Advertisement()
        {
            // A new start of the player begins with no listeners and ads filled.
            Engine.Resetting += () =>
            {
                m_Listeners.Clear();
                m_Shown.Clear();
                m_Initialized = false;
                NoFill = false;
            };
        }

        /// <summary>
        /// When true, no placement is ready. Default false.
        /// </summary>
        public static bool NoFill { get; set; }

        /// <summary>
        /// The placements shown, in order.
        /// </summary>
        public static IReadOnlyList<string> Shown
        {
            get
            {
                return m_Shown;
            }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            m_Initialized = true;
        }

        public static void AddListener(IUnityAdsListener listener)
        {
            if (listener != null && !m_Listeners.Contains(listener))
            {
                m_Listeners.Add(listener);
            }
        }

        public static bool IsReady(string placementId)
        {
            return m_Initialized && !NoFill;
        }

        /// <summary>
        /// A placement that is not ready finishes at once as Failed and is not recorded.
        /// </summary>
        public static void Show(string placementId)
        {
            var listeners = m_Listeners.ToArray();
            if (!IsReady(placementId))
            {
                foreach (var listener in listeners)
                {
                    listener.OnUnityAdsDidFinish(placementId, ShowResult.Failed);
                }
                return;
            }
            m_Shown.Add(placementId);
            foreach (var listener in listeners)
            {
                listener.OnUnityAdsDidStart(placementId);
            }
            foreach (var listener in listeners)
            {
                listener.OnUnityAdsDidFinish(placementId, ShowResult.Finished);
            }
        }
    }
}
