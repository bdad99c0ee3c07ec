/*
 * Hands out preset color themes by style and caches the last one in static fields. LoadTheme
 * builds a theme only when nothing is cached or a different style is requested. Otherwise it
 * returns the cached instance itself, so a caller's changes to it are seen by every later caller
 * asking for that style. The three Init methods differ only in background, border, brush start and
 * foreground colors.
 */
using System.Drawing;


namespace Cydarel.Core.Drawing.Themes
{
	public class ThemeManager
	{
		private static Theme _loadedTheme = null;
		private static ThemeStyle _loadedThemeStyle;

		public ThemeManager()
		{
		}
		
		private static Theme InitBlueTheme()
		{
			Theme tmpTheme = new Theme();

			tmpTheme.Background = Color.CornflowerBlue;

			tmpTheme.Border = Color.DarkBlue;

			tmpTheme.BrushEnd = Color.White;

			tmpTheme.BrushStart = Color.CornflowerBlue;

			tmpTheme.Foreground = Color.CornflowerBlue;

			tmpTheme.HighlightEnd = Color.NavajoWhite;

			tmpTheme.HighlightStart = Color.Cornsilk;

			tmpTheme.Shadow = Color.DarkGray;

			tmpTheme.Text = Color.Black;

			return tmpTheme;
		}

		private static Theme InitGreenTheme()
		{
			Theme tmpTheme = new Theme();

			tmpTheme.Background = Color.LimeGreen;

			tmpTheme.Border = Color.DarkGreen;

			tmpTheme.BrushEnd = Color.White;

			tmpTheme.BrushStart = Color.LimeGreen;

			tmpTheme.Foreground = Color.LimeGreen;

			tmpTheme.HighlightEnd = Color.NavajoWhite;

			tmpTheme.HighlightStart = Color.Cornsilk;

			tmpTheme.Shadow = Color.DarkGray;

			tmpTheme.Text = Color.Black;

			return tmpTheme;
		}

		private static Theme InitRedTheme()
		{
			Theme tmpTheme = new Theme();

			tmpTheme.Background = Color.PaleVioletRed;

			tmpTheme.Border = Color.DarkRed;

			tmpTheme.BrushEnd = Color.White;

			tmpTheme.BrushStart = Color.PaleVioletRed;

			tmpTheme.Foreground = Color.PaleVioletRed;

			tmpTheme.HighlightEnd = Color.NavajoWhite;

			tmpTheme.HighlightStart = Color.Cornsilk;

			tmpTheme.Shadow = Color.DarkGray;

			tmpTheme.Text = Color.Black;

			return tmpTheme;
		}

		public static Theme LoadTheme(ThemeStyle themeStyle)
		{
			Theme theme = null;

			// Example: LoadTheme(BLUE) twice yields the same object; a following LoadTheme(GREEN)
			// replaces the cache, and a later LoadTheme(BLUE) builds a new blue theme rather than
			// returning the first one.
			if (_loadedTheme == null || _loadedThemeStyle != themeStyle)
			{

				switch(themeStyle)
				{
					case ThemeStyle.BLUE:
						theme = InitBlueTheme();
						break;

					case ThemeStyle.GREEN:
						theme = InitGreenTheme();
						break;

					case ThemeStyle.RED:
						theme = InitRedTheme();
						break;

					// CUSTOM and any unlisted style both give an empty Theme with every color
					// Color.Empty.
					case ThemeStyle.CUSTOM:
						theme = new Theme();
						break;

					default:
						theme = new Theme();
						break;
				}
			}
			else
				theme = _loadedTheme;

			_loadedTheme = theme;
			_loadedThemeStyle = themeStyle;


			return theme;
		}

	}
}
