// Stand-in for DOTween (DG.Tweening): Sequence, a timeline holding tweens and callbacks at set
// times. Its length is its last end. Tweens put into it are run by it alone; callbacks fire once
// each time the timeline passes their time, in time order, also when one frame passes several.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public double m_Time;
            public Tween m_Tween;
            public TweenCallback m_Callback;
            public int m_FiredPass = -1;
        }

        private readonly List<Item> m_Items = new List<Item>();
        private double m_IntervalEnd;

        /// <summary>The loop being played.</summary>
        private int m_Loop;

        /// <summary>Time passed inside that loop, in its playing direction; below zero when not
        /// even its start was passed.</summary>
        private double m_Local = -1;

        /// <summary>One id per run through a loop: a callback fires once per pass.</summary>
        private int m_Pass;

        internal Sequence()
        {
        }

        internal override object Target => null;

        internal override double LoopDuration
        {
            get
            {
                double length = m_IntervalEnd;
                foreach (Item item in m_Items)
                {
                    double end = item.m_Time + (item.m_Tween != null ? item.m_Tween.FullDuration : 0);
                    if (end > length)
                    {
                        length = end;
                    }
                }
                return length;
            }
        }

        public Sequence Append(Tween t)
        {
            AddTween(LoopDuration, t);
            return this;
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            AddTween(atPosition, t);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return InsertCallback((float)LoopDuration, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (callback != null && m_Active)
            {
                m_Items.Add(new Item { m_Time = atPosition < 0f ? 0f : atPosition, m_Callback = callback });
            }
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            if (m_Active)
            {
                m_IntervalEnd = LoopDuration + (interval < 0f ? 0f : interval);
            }
            return this;
        }

        private void AddTween(double time, Tween t)
        {
            if (t == null || t == this || !t.m_Active || t.m_Parent != null || !m_Active)
            {
                return;
            }
            TweenManager.Remove(t);
            t.m_Parent = this;
            m_Items.Add(new Item { m_Time = time < 0 ? 0 : time, m_Tween = t });
        }

        internal override void Goto(double time, bool fire)
        {
            Tween root = Root;
            int version = root.m_Version;
            if (time < m_Delay)
            {
                m_Position = time;
                return;
            }
            double length = LoopDuration;
            int loop;
            double local;
            if (length <= Epsilon)
            {
                loop = 0;
                local = 0;
            }
            else
            {
                Locate(time, out loop, out local);
            }
            while (m_Loop < loop)
            {
                if (!PlayTo(length, length, fire, root, version))
                {
                    return;
                }
                m_Loop++;
                m_Pass++;
                m_Local = -1;
                if (m_LoopType == LoopType.Restart)
                {
                    RewindItems();
                }
            }
            if (!PlayTo(local, length, fire, root, version))
            {
                return;
            }
            m_Position = time;
            if (!Infinite && time >= FullDuration - Epsilon && !m_CompleteFired)
            {
                m_CompleteFired = true;
                if (fire)
                {
                    Fire(m_OnComplete);
                }
            }
        }

        /// <summary>Moves the current loop on to the time given (in its playing direction),
        /// stopping at every callback and every start and end of a nested tween on the way, so
        /// all happens in time order. False when a callback moved or killed the root.</summary>
        private bool PlayTo(double to, double length, bool fire, Tween root, int version)
        {
            if (m_Local >= 0 && to <= m_Local)
            {
                return true;
            }
            bool forward = m_LoopType != LoopType.Yoyo || m_Loop % 2 == 0;
            List<double> stops = new List<double>();
            foreach (Item item in m_Items)
            {
                if (item.m_Tween != null)
                {
                    AddStop(stops, item.m_Time + item.m_Tween.m_Delay, forward, length, to);
                    AddStop(stops, item.m_Time + item.m_Tween.FullDuration, forward, length, to);
                }
                else
                {
                    AddStop(stops, item.m_Time, forward, length, to);
                }
            }
            stops.Sort();
            stops.Add(to);
            foreach (double stop in stops)
            {
                m_Local = stop;
                m_Position = m_Delay + m_Loop * length + stop;
                double timeline = forward ? stop : length - stop;
                for (int i = 0; i < m_Items.Count; i++)
                {
                    Item item = m_Items[i];
                    if (item.m_Tween != null)
                    {
                        item.m_Tween.Goto(timeline - item.m_Time, fire);
                    }
                    else if (item.m_FiredPass != m_Pass)
                    {
                        double at = forward ? item.m_Time : length - item.m_Time;
                        if (at <= stop + Epsilon)
                        {
                            item.m_FiredPass = m_Pass;
                            if (fire)
                            {
                                Fire(item.m_Callback);
                            }
                        }
                    }
                    if (root.m_Version != version || !root.m_Active)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private void AddStop(List<double> stops, double timeline, bool forward, double length, double to)
        {
            double local = forward ? timeline : length - timeline;
            if (local > m_Local && local < to - Epsilon)
            {
                stops.Add(local);
            }
        }

        /// <summary>Start values back, the last nested tween first, so that where several tweens
        /// drive the same value the earliest one's start is what stays.</summary>
        private void RewindItems()
        {
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                if (m_Items[i].m_Tween != null)
                {
                    m_Items[i].m_Tween.RewindValues();
                }
            }
        }

        internal override void RewindValues()
        {
            RewindItems();
            m_Loop = 0;
            m_Local = -1;
            m_Pass++;
            m_Position = 0;
            m_CompleteFired = false;
        }
    }
}
