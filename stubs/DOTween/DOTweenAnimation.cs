// Stand-in for DOTween Pro's DOTweenAnimation, the component that plays a tween set up in the
// editor. Nothing is set up here, so it plays nothing; the game only calls DOKill on it, which
// is the Component shortcut (it kills the tweens keyed by this component: none).
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
    }
}
