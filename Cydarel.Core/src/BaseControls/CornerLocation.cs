/*
 * Ten values: the four single corners, then the four whole edges, then ALL and NONE, numbered 0 to
 * 9 in that order.
 */
namespace Cydarel.Core.BaseControls
{
	/// <summary>
	/// Summary description for CornerLocation.
	/// </summary>
	public enum CornerLocation
	{
		TOP_LEFT     = 0,
		TOP_RIGHT    = 1,
		BOTTOM_LEFT  = 2,
		BOTTOM_RIGHT = 3,
		BOTTOM       = 4,
		TOP          = 5,
		LEFT         = 6,
		RIGHT        = 7,
		ALL          = 8,
		NONE         = 9
	}
}
