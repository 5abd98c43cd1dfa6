// Stand-in for Mad Level Manager's level map: not the asset, only the two components the popups lock.
using UnityEngine;

namespace MadLevelManager
{
    public class MadPanel : MonoBehaviour
    {
        public bool ignoreInput;
    }

    public class MadDragStopDraggable : MonoBehaviour { }
}
