/*
 * Two fill directions: HORIZONTAL is 0 and VERTICAL is 1.
 */
namespace Cydarel.Core.BaseControls
{
	public enum FillOrientation
	{
		HORIZONTAL = 0,
		VERTICAL   = 1
	}
}
