/*
 * Two arrow positions plus NONE, numbered 0 to 2.
 */
namespace Cydarel.Core.BaseControls
{
	public enum ButtonStyle
	{
		ARROW_TOP	 = 0,
		ARROW_BOTTOM = 1,
		NONE		 = 2
	}
}
