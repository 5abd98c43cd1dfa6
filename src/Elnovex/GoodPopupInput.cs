namespace Elnovex
{
    /*! \brief A popup window with an input and a status line. */
    public class GoodPopupInput : GoodPopupWindow
    {
		/// <summary> /// The input the player types in. /// </summary>
		public UIInput input;

		/// <summary> /// The status line, written through ChangeInputPopupStatus. /// </summary>
		public UILabel statusLabel;

		public string Status
		{
			set { statusLabel.text = value; }
		}

		public string Value
		{
			get { return input.value; }
		}
    }
}
