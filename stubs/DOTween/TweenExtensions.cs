// Stand-in for DOTween (DG.Tweening): the settings and controls called on tweens and sequences.
// Settings return the tween itself for chaining. Controls on a null, killed or nested tween do
// nothing (a nested tween is controlled through its sequence only).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.m_Ease = ease;
            }
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null)
            {
                t.m_Delay = delay < 0f ? 0f : delay;
            }
            return t;
        }

        /// <summary>loops: how many times it plays (-1: for ever).</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return SetLoops(t, loops, LoopType.Restart);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null)
            {
                t.m_Loops = loops;
                t.m_LoopType = loopType;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null)
            {
                t.m_AutoKill = autoKillOnCompletion;
            }
            return t;
        }

        /// <summary>isIndependentUpdate: runs on real time, untouched by Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null)
            {
                t.m_RealTime = isIndependentUpdate;
            }
            return t;
        }

        /// <summary>Plays from the given value to the current one; the given value is applied
        /// at once.</summary>
        public static Tweener From(this Tweener t)
        {
            if (t != null && t.m_Active)
            {
                t.MakeFrom();
            }
            return t;
        }

        /// <summary>Called once at the very end (after all loops).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.m_OnComplete = action;
            }
            return t;
        }

        /// <summary>Called when the tween starts playing, is restarted, or resumes from pause.</summary>
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.m_OnPlay = action;
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            t?.DoPause();
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t?.DoPlay();
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            t?.DoPlay();
        }

        /// <summary>Back to the start values and playing again; fires OnPlay.</summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            t?.DoRestart(includeDelay);
        }

        /// <summary>Back to the start values, paused; no callbacks.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            t?.DoRewind(includeDelay);
        }

        /// <summary>Jumps to the end values, firing the callbacks not yet passed and OnComplete.
        /// Does nothing to a tween that loops for ever.</summary>
        public static void Complete(this Tween t)
        {
            t?.DoComplete();
        }

        /// <summary>Stops the tween for good (completing it first if asked).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            t?.DoKill(complete);
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.DoIsPlaying();
        }
    }
}
