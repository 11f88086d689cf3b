// Stand-in for DOTween (DG.Tweening): the DOTween entry point, and TweenManager, which moves the
// root tweens on the stand-in engine's frame clock (Engine.LateFrame, once a frame after the
// Updates and coroutines): by Time.deltaTime, or Time.unscaledDeltaTime with SetUpdate(true).
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        /// <summary>A new empty sequence, playing (it starts at the next frame).</summary>
        public static Sequence Sequence()
        {
            return new global::DG.Tweening.Sequence();
        }
    }

    internal static class TweenManager
    {
        /// <summary>The root tweens alive, in creation order.</summary>
        private static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.LateFrame += Update;
            Engine.Resetting += DropAll;
        }

        public static void Add(Tween t)
        {
            s_Tweens.Add(t);
        }

        public static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
        }

        /// <summary>A new start of the player has no tweens: those of the run before are
        /// dropped without callbacks.</summary>
        private static void DropAll()
        {
            foreach (Tween t in s_Tweens)
            {
                t.m_Active = false;
                t.m_Playing = false;
                t.m_Version++;
            }
            s_Tweens.Clear();
        }

        private static void Update()
        {
            // Tweens made during this update start at the next one.
            Tween[] tweens = s_Tweens.ToArray();
            foreach (Tween t in tweens)
            {
                if (!t.m_Active || t.m_Parent != null)
                {
                    continue;
                }
                if (t.TargetLost)
                {
                    t.DoKill(false);
                    continue;
                }
                if (!t.m_Playing || t.m_Complete)
                {
                    continue;
                }
                t.Tick(t.m_RealTime ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }

        /// <summary>Root tweens whose target is that object (a transform's tweens are keyed by
        /// the Transform, a graphic's by the Graphic).</summary>
        private static List<Tween> ByTarget(object target)
        {
            List<Tween> found = new List<Tween>();
            if (target == null)
            {
                return found;
            }
            foreach (Tween t in s_Tweens)
            {
                if (t.m_Active && t.m_Parent == null && ReferenceEquals(t.Target, target))
                {
                    found.Add(t);
                }
            }
            return found;
        }

        public static int KillByTarget(object target, bool complete)
        {
            List<Tween> found = ByTarget(target);
            foreach (Tween t in found)
            {
                t.DoKill(complete);
            }
            return found.Count;
        }

        public static int CompleteByTarget(object target)
        {
            int count = 0;
            foreach (Tween t in ByTarget(target))
            {
                if (t.m_Active && !t.Infinite)
                {
                    t.DoComplete();
                    count++;
                }
            }
            return count;
        }
    }
}
