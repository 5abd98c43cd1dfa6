using UnityEngine;
using DG.Tweening;

namespace Elnovex
{
    /*! \brief The mystery box popup. Its animation steps are invoked by name through GoodPopupManager.MysteryBoxPlayAnim. */
    public class GoodPopupMysteryBox : MonoBehaviour
    {
		/// <summary> /// The box's tweens. /// </summary>
		public DOTweenAnimation box;

		/// <summary> \brief Opens the box: plays its "open" tween. </summary>
		public void Open()
		{
			box.DOPlayById("open");
		}
    }
}
