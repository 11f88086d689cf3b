// Stand-in for UIEffect (Coffee.UIExtensions): UIEffectCapturedImage, a graphic showing a captured,
// blurred copy of the screen. Here it is a plain graphic (enabled, color, raycastTarget).

using UnityEngine.UI;

namespace Coffee.UIExtensions
{
    public class UIEffectCapturedImage : Graphic
    {
    }
}
