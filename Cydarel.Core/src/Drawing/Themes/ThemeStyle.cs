/*
 * Values are implicit, so CUSTOM is 0 and GREEN is 3.
 */
namespace Cydarel.Core.Drawing.Themes
{
	public enum ThemeStyle
	{
		CUSTOM,
		BLUE,
		RED,
		GREEN
	}
}
