// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on Unity UI graphics (Image, Text, any
// Graphic). Their tweens are keyed by the Graphic.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class UIShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, duration, new ValuePlugin<float>(() => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, TweenMath.Lerp));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return ShortcutExtensions.Make(target, duration, new ValuePlugin<Color>(() => target.color, c => target.color = c, endValue, TweenMath.Lerp));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Make(target, duration, new ValuePlugin<float>(() => target.fillAmount, f => target.fillAmount = f, endValue, TweenMath.Lerp));
        }

        /// <summary>Types endValue into the text over the duration, from empty to whole.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            return ShortcutExtensions.Make(target, duration, new TextPlugin(target, endValue));
        }
    }
}
