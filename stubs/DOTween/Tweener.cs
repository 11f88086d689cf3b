// Stand-in for DOTween (DG.Tweening): Tweener, a tween of one value of one target. What the value
// is (a position axis, a scale, a colour, a text, a shake) is left to a plugin; the tweener runs
// the timeline, the ease and the loops.
namespace DG.Tweening
{
    public sealed class Tweener : Tween
    {
        private readonly object m_Target;
        private readonly float m_Duration;
        private readonly ITweenPlugin m_Plugin;
        private bool m_Captured;

        /// <summary>Timeline time last applied; below zero when nothing was applied since the
        /// last rewind.</summary>
        private double m_LastTime = -1;

        internal Tweener(object target, float duration, ITweenPlugin plugin)
        {
            m_Target = target;
            m_Duration = duration < 0f ? 0f : duration;
            m_Plugin = plugin;
        }

        internal override double LoopDuration => m_Duration;

        internal override object Target => m_Target;

        /// <summary>From(): the given value becomes the start, the current value the end, and the
        /// start is applied now.</summary>
        internal void MakeFrom()
        {
            if (TargetLost)
            {
                return;
            }
            m_Plugin.MakeFrom();
            m_Captured = true;
        }

        internal override void Goto(double time, bool fire)
        {
            if (time < m_Delay)
            {
                // Before the start. Only a move backwards across the start puts the start value back.
                if (m_Captured && m_LastTime >= m_Delay)
                {
                    if (TargetLost)
                    {
                        LoseTarget();
                        return;
                    }
                    m_Plugin.Apply(0f);
                }
                m_LastTime = time;
                m_Position = time;
                return;
            }
            double full = FullDuration;
            if (!Infinite && m_LastTime >= full - Epsilon && time >= full - Epsilon)
            {
                // Already at its end: a finished tween in a sequence leaves the value alone.
                m_LastTime = time;
                m_Position = time;
                return;
            }
            if (TargetLost)
            {
                LoseTarget();
                return;
            }
            if (!m_Captured)
            {
                m_Plugin.Capture();
                m_Captured = true;
            }
            Locate(time, out int loop, out double local);
            float progress = m_Duration <= 0f ? 1f : (float)(local / m_Duration);
            if (progress > 1f)
            {
                progress = 1f;
            }
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1)
            {
                progress = 1f - progress;
            }
            float eased = progress <= 0f ? 0f : progress >= 1f ? 1f : EaseCurve.Evaluate(m_Ease, progress);
            m_Plugin.Apply(eased);
            m_LastTime = time;
            m_Position = time;
            if (!Infinite && time >= full - Epsilon && !m_CompleteFired)
            {
                m_CompleteFired = true;
                if (fire)
                {
                    Fire(m_OnComplete);
                }
            }
        }

        internal override void RewindValues()
        {
            if (m_Captured && !TargetLost)
            {
                m_Plugin.Apply(0f);
            }
            m_LastTime = -1;
            m_Position = 0;
            m_CompleteFired = false;
        }
    }
}
