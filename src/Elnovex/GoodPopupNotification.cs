namespace Elnovex
{
    /*! \brief A notification: a timed popup with an icon. */
    public class GoodPopupNotification : GoodPopupTimed
    {
		/// <summary> /// The icon sprite. /// </summary>
		public UISprite icon;

		public string IconSpriteName
		{
			set { icon.spriteName = value; }
		}
    }
}
