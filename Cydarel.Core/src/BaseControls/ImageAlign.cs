/*
 * Same LEFT, MIDDLE and RIGHT values, 0 to 2, as ButtonAlign.
 */
namespace Cydarel.Core.BaseControls
{
	public enum ImageAlign
	{
		LEFT	= 0,
		MIDDLE	= 1,
		RIGHT	= 2
	}
}
