using UnityEngine;

namespace Elnovex
{
    /*! \brief A popup that shows for a time, such as a notification. It reports when its exit tween is done. */
    public class GoodPopupTimed : MonoBehaviour
    {
		/// <summary> \brief Delegate to register event when the exit animation completed. </summary>
		public delegate void AnimExitCompleteDelegate();
		public event AnimExitCompleteDelegate OnAnimExitComplete;

		/// <summary> /// The body label. /// </summary>
		public UILabel bodyLabel;

		public string BodyText
		{
			set { bodyLabel.text = value; }
		}

		/// <summary> \brief Called by the exit tween when it completes. </summary>
		public void AnimExitComplete()
		{
			if (OnAnimExitComplete != null) {
				OnAnimExitComplete();
			}
		}
    }
}
