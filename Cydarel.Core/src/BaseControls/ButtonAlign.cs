/*
 * Three placement values with explicit numbers: LEFT is 0, MIDDLE is 1 and RIGHT is 2.
 */
namespace Cydarel.Core.BaseControls
{
	public enum ButtonAlign
	{
		LEFT	= 0,
		MIDDLE	= 1,
		RIGHT	= 2
	}
}
