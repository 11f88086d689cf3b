// Stand-in for DOTween (DG.Tweening): the enums and the callback type the game names. Ease holds
// only the curves the game asks for plus OutQuad, the default of every tween.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InBack,
        OutBack,
        OutQuad,
    }

    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Every other loop runs from the end value back to the start value.</summary>
        Yoyo,
    }

    public enum RotateMode
    {
        /// <summary>Each axis turns the short way to the end angle.</summary>
        Fast,
        /// <summary>Turns the whole difference between start and end angles, even past 360.</summary>
        FastBeyond360,
    }

    /// <summary>The ease curves: progress 0..1 in, eased progress out (may overshoot).</summary>
    internal static class EaseCurve
    {
        private const float BackOvershoot = 1.70158f;

        public static float Evaluate(Ease ease, float p)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InBack:
                    return p * p * ((BackOvershoot + 1f) * p - BackOvershoot);
                case Ease.OutBack:
                    {
                        float q = p - 1f;
                        return q * q * ((BackOvershoot + 1f) * q + BackOvershoot) + 1f;
                    }
                default:
                    return p * (2f - p);
            }
        }
    }
}
