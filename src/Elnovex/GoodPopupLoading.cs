using UnityEngine;

namespace Elnovex
{
    /*! \brief Marks the loading popup prefab. */
    public class GoodPopupLoading : MonoBehaviour
    {
    }
}
