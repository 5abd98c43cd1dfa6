namespace Elnovex
{
    /*! \brief The verification popup: an input popup with a toggle. */
    public class GoodPopupVerify : GoodPopupInput
    {
		/// <summary> /// The toggle, wired when a toggle callback is given. /// </summary>
		public UIToggle toggle;

		public bool ToggleValue
		{
			get { return toggle.value; }
		}
    }
}
