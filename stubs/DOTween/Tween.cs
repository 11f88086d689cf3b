// Stand-in for DOTween (DG.Tweening): Tween, the base of Tweener and Sequence. A tween owns a
// timeline (its delay, then its loops) and a position on it; the root tweens are moved along by
// TweenManager each frame, nested ones only by their sequence.
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        /// <summary>Slack for comparing times built from summed float frame steps.</summary>
        internal const double Epsilon = 1e-5;

        internal Sequence m_Parent;
        internal bool m_Active = true;
        internal bool m_Playing = true;
        internal bool m_Complete;
        internal bool m_EverPlayed;
        internal bool m_CompleteFired;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal LoopType m_LoopType = LoopType.Restart;
        internal bool m_AutoKill = true;
        internal bool m_RealTime;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;
        internal TweenCallback m_OnPlay;

        /// <summary>Time on this tween's own timeline, delay included.</summary>
        internal double m_Position;

        /// <summary>Changes whenever the root's timeline is moved from outside (kill, rewind,
        /// restart, complete, pause), so an update in progress knows to stop.</summary>
        internal int m_Version;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        /// <summary>Length of one loop, without the delay.</summary>
        internal abstract double LoopDuration { get; }

        /// <summary>The object the tween changes (null for a sequence).</summary>
        internal abstract object Target { get; }

        /// <summary>Applies the tween at that time of its timeline; fire says whether the
        /// callbacks passed on the way run.</summary>
        internal abstract void Goto(double time, bool fire);

        /// <summary>Puts the start values back and forgets what was passed; no callbacks.</summary>
        internal abstract void RewindValues();

        /// <summary>Loop count in force: a nested tween cannot loop for ever, it plays once.</summary>
        internal int Loops
        {
            get
            {
                if (m_Loops == 0)
                {
                    return 1;
                }
                if (m_Loops < 0)
                {
                    return m_Parent != null ? 1 : -1;
                }
                return m_Loops;
            }
        }

        internal bool Infinite => Loops < 0;

        internal double FullDuration => Infinite ? double.PositiveInfinity : m_Delay + LoopDuration * Loops;

        internal Tween Root
        {
            get
            {
                Tween t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        internal bool TargetLost
        {
            get
            {
                object target = Target;
                if (this is Sequence)
                {
                    return false;
                }
                if (target == null)
                {
                    return true;
                }
                return target is UnityEngine.Object o && o == null;
            }
        }

        /// <summary>Splits a timeline time (delay included, not before it) into a loop index and
        /// the time inside that loop.</summary>
        internal void Locate(double time, out int loop, out double local)
        {
            double d = LoopDuration;
            double t = time - m_Delay;
            if (t < 0)
            {
                t = 0;
            }
            if (d <= Epsilon)
            {
                loop = Infinite ? 0 : Loops - 1;
                local = d;
                return;
            }
            if (!Infinite && t >= d * Loops - Epsilon)
            {
                loop = Loops - 1;
                local = d;
                return;
            }
            loop = (int)System.Math.Floor(t / d);
            local = t - loop * d;
            if (local < 0)
            {
                local = 0;
            }
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        private bool Controllable => m_Active && m_Parent == null;

        /// <summary>One frame of a root tween.</summary>
        internal void Tick(float deltaTime)
        {
            if (deltaTime <= 0f)
            {
                return;
            }
            int version = m_Version;
            if (!m_EverPlayed)
            {
                m_EverPlayed = true;
                Fire(m_OnPlay);
                if (version != m_Version || !m_Active)
                {
                    return;
                }
            }
            double target = m_Position + deltaTime;
            if (!Infinite && target >= FullDuration - Epsilon)
            {
                target = FullDuration;
            }
            Goto(target, true);
            if (version != m_Version || !m_Active)
            {
                return;
            }
            if (!Infinite && m_Position >= FullDuration - Epsilon)
            {
                Finish();
            }
        }

        private void Finish()
        {
            m_Complete = true;
            m_Playing = false;
            if (m_AutoKill)
            {
                DoKill(false);
            }
        }

        internal void DoPlay()
        {
            if (!Controllable || m_Complete || m_Playing)
            {
                return;
            }
            m_Playing = true;
            m_EverPlayed = true;
            m_Version++;
            Fire(m_OnPlay);
        }

        internal void DoPause()
        {
            if (!Controllable || !m_Playing)
            {
                return;
            }
            m_Playing = false;
            m_Version++;
        }

        internal void DoRestart(bool includeDelay)
        {
            if (!Controllable)
            {
                return;
            }
            DoRewind(includeDelay);
            m_Playing = true;
            m_EverPlayed = true;
            Fire(m_OnPlay);
        }

        internal void DoRewind(bool includeDelay)
        {
            if (!Controllable)
            {
                return;
            }
            m_Version++;
            RewindValues();
            m_Position = includeDelay ? 0 : m_Delay;
            m_Complete = false;
            m_Playing = false;
        }

        internal void DoComplete()
        {
            if (!Controllable || Infinite)
            {
                return;
            }
            int version = ++m_Version;
            Goto(FullDuration, true);
            if (version != m_Version || !m_Active)
            {
                return;
            }
            Finish();
        }

        internal void DoKill(bool complete)
        {
            if (!Controllable)
            {
                return;
            }
            if (complete)
            {
                DoComplete();
                if (!m_Active)
                {
                    return;
                }
            }
            m_Active = false;
            m_Playing = false;
            m_Version++;
            TweenManager.Remove(this);
        }

        /// <summary>The target of this tween or of one nested in it is gone: the whole tree
        /// stops without callbacks.</summary>
        internal void LoseTarget()
        {
            Root.DoKill(false);
        }

        internal bool DoIsPlaying()
        {
            return m_Active && m_Playing && !m_Complete;
        }
    }
}
