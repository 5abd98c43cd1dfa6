/*
 * Defines four popup decor values; Left comes first, so it is the zero default.
 */
namespace Elnovex{
	public enum PopupDecors{
		Left,
		Right,
		Top,
		Overlay
	}
}
