using System.Collections.Generic;
using UnityEngine;

namespace Elnovex
{
    /*! \brief A popup window prefab. GoodPopupManager spawns it from the popup pool and fills its labels and buttons. */
    public class GoodPopupWindow : MonoBehaviour
    {
		/// <summary> /// The popup's buttons. A button's index here is the index its press calls back with. /// </summary>
		public List<UIButton> Buttons = new List<UIButton>();

		/// <summary> /// The title label. /// </summary>
		public UILabel titleLabel;

		/// <summary> /// The body label. /// </summary>
		public UILabel bodyLabel;

		public string TitleText
		{
			set { titleLabel.text = value; }
		}

		public string BodyText
		{
			set { bodyLabel.text = value; }
		}
    }
}
