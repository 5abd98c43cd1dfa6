using UnityEngine;

namespace Elnovex
{
    /*! \brief A dialog shown with ShowDialog and hidden with HideDialog. */
    public class GoodPopupDialog : MonoBehaviour
    {
		/// <summary> /// The dialog's label. /// </summary>
		public UILabel label;

		public string Text
		{
			set { label.text = value; }
		}
    }
}
