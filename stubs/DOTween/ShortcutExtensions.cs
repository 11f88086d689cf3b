// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on Transform and RectTransform, and
// DOKill/DOComplete by target. Each shortcut makes a playing Tweener keyed by the transform; it
// reads its start value when it first starts (at its first frame, or after its delay).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, new ValuePlugin<Vector3>(() => target.localScale, v => target.localScale = v, endValue, TweenMath.Lerp));
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Make(target, duration, new ValuePlugin<float>(() => target.localScale.x, x =>
            {
                Vector3 s = target.localScale;
                s.x = x;
                target.localScale = s;
            }, endValue, TweenMath.Lerp));
        }

        /// <summary>Turns the rotation to endValue (Euler angles): the short way per axis, or with
        /// FastBeyond360 the whole difference from the start angles (0 to -360 is a full turn).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            System.Func<Vector3, Vector3, Vector3> fitEnd = null;
            if (mode == RotateMode.Fast)
            {
                fitEnd = TweenMath.ShortestEnd;
            }
            return Make(target, duration, new ValuePlugin<Vector3>(() => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, TweenMath.Lerp, fitEnd));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, new ValuePlugin<Vector3>(() => target.position, v => target.position = snapping ? TweenMath.Round(v) : v, endValue, TweenMath.Lerp));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, new ValuePlugin<float>(() => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = snapping ? TweenMath.Round(x) : x;
                target.localPosition = p;
            }, endValue, TweenMath.Lerp));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, new ValuePlugin<float>(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = snapping ? TweenMath.Round(y) : y;
                target.localPosition = p;
            }, endValue, TweenMath.Lerp));
        }

        /// <summary>Shakes the local scale around its start; ends on the start.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return DOShakeScale(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Make(target, duration, new ShakePlugin(() => target.localScale, v => target.localScale = v, duration, strength, vibrato, fadeOut)).SetEase(Ease.Linear);
        }

        /// <summary>Shakes the local rotation (degrees) around its start; ends on the start.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return DOShakeRotation(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return Make(target, duration, new ShakePlugin(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), duration, strength, vibrato, fadeOut)).SetEase(Ease.Linear);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, new ValuePlugin<Vector2>(() => target.anchoredPosition, v => target.anchoredPosition = snapping ? TweenMath.Round(v) : v, endValue, TweenMath.Lerp));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, new ValuePlugin<float>(() => target.anchoredPosition.x, x =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = snapping ? TweenMath.Round(x) : x;
                target.anchoredPosition = p;
            }, endValue, TweenMath.Lerp));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, new ValuePlugin<float>(() => target.anchoredPosition.y, y =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = snapping ? TweenMath.Round(y) : y;
                target.anchoredPosition = p;
            }, endValue, TweenMath.Lerp));
        }

        /// <summary>Moves the anchored position to endValue in numJumps hops of jumpPower height.</summary>
        public static Tweener DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Make(target, duration, new JumpPlugin(target, endValue, jumpPower, numJumps, snapping));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, new ValuePlugin<Vector2>(() => target.sizeDelta, v => target.sizeDelta = snapping ? TweenMath.Round(v) : v, endValue, TweenMath.Lerp));
        }

        /// <summary>Kills the tweens keyed by this object (not those nested in sequences); with
        /// complete, they jump to their end first. Returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.KillByTarget(target, complete);
        }

        /// <summary>Completes the tweens keyed by this object (not those nested in sequences or
        /// looping for ever). Returns how many.</summary>
        public static int DOComplete(this Component target)
        {
            return TweenManager.CompleteByTarget(target);
        }

        internal static Tweener Make(object target, float duration, ITweenPlugin plugin)
        {
            return new Tweener(target, duration, plugin);
        }
    }
}
