/*
 * Scroll bar selectors numbered 0 to 3, with Both as 3.
 */
namespace PeltaVik.Windows
{
	public enum ScrollBarType
	{
		Horizontal = 0,
		Vertical = 1,
		Control = 2,
		Both = 3
	} // enum
} // namespace
