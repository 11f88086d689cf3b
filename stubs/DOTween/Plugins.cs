// Stand-in for DOTween (DG.Tweening): the value kinds a Tweener can drive. Each plugin reads its
// start from the target when the tween first starts (Capture), or takes the given value as start
// and the current one as end (MakeFrom, for From()), and writes the value for an eased progress.
using UnityEngine;

namespace DG.Tweening
{
    internal interface ITweenPlugin
    {
        void Capture();

        void MakeFrom();

        /// <summary>Writes the value at that eased progress: 0 is exactly the start, 1 exactly the
        /// end; values outside 0..1 overshoot.</summary>
        void Apply(float progress);
    }

    /// <summary>A value moved in a straight line from start to end.</summary>
    internal sealed class ValuePlugin<T> : ITweenPlugin
    {
        private readonly System.Func<T> m_Get;
        private readonly System.Action<T> m_Set;
        private readonly System.Func<T, T, float, T> m_Lerp;
        private readonly System.Func<T, T, T> m_FitEnd;
        private T m_Start;
        private T m_End;

        /// <param name="fitEnd">Optional: gives the end to use for a start (shortest turn).</param>
        public ValuePlugin(System.Func<T> get, System.Action<T> set, T end, System.Func<T, T, float, T> lerp, System.Func<T, T, T> fitEnd = null)
        {
            m_Get = get;
            m_Set = set;
            m_End = end;
            m_Lerp = lerp;
            m_FitEnd = fitEnd;
        }

        public void Capture()
        {
            m_Start = m_Get();
            if (m_FitEnd != null)
            {
                m_End = m_FitEnd(m_Start, m_End);
            }
        }

        public void MakeFrom()
        {
            T from = m_End;
            m_End = m_Get();
            m_Start = from;
            if (m_FitEnd != null)
            {
                m_End = m_FitEnd(m_Start, m_End);
            }
            m_Set(m_Start);
        }

        public void Apply(float progress)
        {
            if (progress == 0f)
            {
                m_Set(m_Start);
            }
            else if (progress == 1f)
            {
                m_Set(m_End);
            }
            else
            {
                m_Set(m_Lerp(m_Start, m_End, progress));
            }
        }
    }

    /// <summary>DOText: shows the first part of the string, growing with the progress.</summary>
    internal sealed class TextPlugin : ITweenPlugin
    {
        private readonly UnityEngine.UI.Text m_Text;
        private readonly string m_End;

        public TextPlugin(UnityEngine.UI.Text text, string end)
        {
            m_Text = text;
            m_End = end ?? string.Empty;
        }

        public void Capture()
        {
        }

        public void MakeFrom()
        {
        }

        public void Apply(float progress)
        {
            int count = (int)System.Math.Round(m_End.Length * (double)progress);
            if (count < 0)
            {
                count = 0;
            }
            if (count > m_End.Length)
            {
                count = m_End.Length;
            }
            m_Text.text = m_End.Substring(0, count);
        }
    }

    /// <summary>A shake: random offsets around the start, vibrato of them a second, back on the
    /// start at the end. fadeOut makes them shrink towards the end.</summary>
    internal sealed class ShakePlugin : ITweenPlugin
    {
        private static readonly System.Random s_Random = new System.Random(20240601);

        private readonly System.Func<Vector3> m_Get;
        private readonly System.Action<Vector3> m_Set;
        private readonly Vector3 m_Strength;
        private readonly int m_Points;
        private readonly bool m_FadeOut;
        private Vector3 m_Start;
        private Vector3[] m_Offsets;

        public ShakePlugin(System.Func<Vector3> get, System.Action<Vector3> set, float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            m_Get = get;
            m_Set = set;
            m_Strength = strength;
            m_Points = System.Math.Max(2, (int)System.Math.Round(System.Math.Max(1, vibrato) * (double)duration));
            m_FadeOut = fadeOut;
        }

        public void Capture()
        {
            m_Start = m_Get();
            m_Offsets = new Vector3[m_Points + 1];
            for (int i = 1; i < m_Points; i++)
            {
                float scale = m_FadeOut ? 1f - (float)i / m_Points : 1f;
                m_Offsets[i] = new Vector3(RandomSigned() * m_Strength.x, RandomSigned() * m_Strength.y, RandomSigned() * m_Strength.z) * scale;
            }
        }

        public void MakeFrom()
        {
            Capture();
        }

        public void Apply(float progress)
        {
            if (progress <= 0f || progress >= 1f)
            {
                m_Set(m_Start);
                return;
            }
            float at = progress * m_Points;
            int index = (int)at;
            float part = at - index;
            Vector3 offset = Vector3.LerpUnclamped(m_Offsets[index], m_Offsets[index + 1], part);
            m_Set(m_Start + offset);
        }

        private static float RandomSigned()
        {
            return (float)(s_Random.NextDouble() * 2.0 - 1.0);
        }
    }

    /// <summary>DOJumpAnchorPos: moves to the end while hopping numJumps arcs of jumpPower.</summary>
    internal sealed class JumpPlugin : ITweenPlugin
    {
        private readonly RectTransform m_Target;
        private readonly float m_Power;
        private readonly int m_Jumps;
        private readonly bool m_Snapping;
        private Vector2 m_Start;
        private Vector2 m_End;

        public JumpPlugin(RectTransform target, Vector2 end, float power, int jumps, bool snapping)
        {
            m_Target = target;
            m_End = end;
            m_Power = power;
            m_Jumps = System.Math.Max(1, jumps);
            m_Snapping = snapping;
        }

        public void Capture()
        {
            m_Start = m_Target.anchoredPosition;
        }

        public void MakeFrom()
        {
            Vector2 from = m_End;
            m_End = m_Target.anchoredPosition;
            m_Start = from;
            m_Target.anchoredPosition = m_Start;
        }

        public void Apply(float progress)
        {
            if (progress == 0f)
            {
                m_Target.anchoredPosition = m_Start;
                return;
            }
            if (progress == 1f)
            {
                m_Target.anchoredPosition = m_End;
                return;
            }
            Vector2 position = Vector2.LerpUnclamped(m_Start, m_End, progress);
            float hop = Mathf.Clamp01(progress) * m_Jumps;
            float inHop = hop - (float)System.Math.Floor(hop);
            position.y += m_Power * 4f * inHop * (1f - inHop);
            m_Target.anchoredPosition = m_Snapping ? TweenMath.Round(position) : position;
        }
    }

    internal static class TweenMath
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => Vector2.LerpUnclamped(a, b, t);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);

        public static Color Lerp(Color a, Color b, float t) => Color.LerpUnclamped(a, b, t);

        public static float Round(float v) => (float)System.Math.Round(v);

        public static Vector2 Round(Vector2 v) => new Vector2(Round(v.x), Round(v.y));

        public static Vector3 Round(Vector3 v) => new Vector3(Round(v.x), Round(v.y), Round(v.z));

        /// <summary>The end angles reached by turning each axis the short way from start.</summary>
        public static Vector3 ShortestEnd(Vector3 start, Vector3 end)
        {
            return new Vector3(start.x + DeltaAngle(start.x, end.x), start.y + DeltaAngle(start.y, end.y), start.z + DeltaAngle(start.z, end.z));
        }

        private static float DeltaAngle(float from, float to)
        {
            double delta = (to - from) % 360.0;
            if (delta > 180.0)
            {
                delta -= 360.0;
            }
            else if (delta <= -180.0)
            {
                delta += 360.0;
            }
            return (float)delta;
        }
    }
}
