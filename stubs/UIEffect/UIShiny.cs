// Stand-in for UIEffect (Coffee.UIExtensions): UIShiny, the component that runs a shine across a
// graphic. Nothing is drawn; Play only records that the shine is running.

using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIShiny : MonoBehaviour
    {
        /// <summary>
        /// True once Play has started the shine.
        /// </summary>
        public bool IsPlaying { get; private set; }

        public void Play()
        {
            IsPlaying = true;
        }
    }
}
