/*
 * Ten size steps. Value n stands for size 8*(n+1), so SZ_24 is 2.
 */
namespace Cydarel.Core.BaseControls
{
	public enum ButtonSize
	{
		SZ_8	= 0,
		SZ_16	= 1,
		SZ_24	= 2,
		SZ_32	= 3,
		SZ_40	= 4,
		SZ_48	= 5,
		SZ_56	= 6,
		SZ_64	= 7,
		SZ_72	= 8,
		SZ_80	= 9
	}
}
