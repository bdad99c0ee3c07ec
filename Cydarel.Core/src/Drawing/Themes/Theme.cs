/*
 * Holds nine independent colors for drawing a control, each read and written through a plain
 * property with no checks and no change notification.
 */
using System.Drawing;

namespace Cydarel.Core.Drawing.Themes
{
	/// <summary>
	/// Definiert ein Farbschema für ein Control
	/// </summary>
	public class Theme
	{
		/// <summary>
		/// Every color starts as Color.Empty, so a new Theme, such as the one ThemeManager returns
		/// for CUSTOM or unknown styles, carries no usable color until the caller assigns each one.
		/// </summary>
		private Color _text = Color.Empty;

		private Color _background = Color.Empty;
		private Color _foreground = Color.Empty;

		/// <summary>
		/// BrushStart/BrushEnd and HighlightStart/HighlightEnd form pairs, and ThemeManager fills
		/// both members of each pair.
		/// </summary>
		private Color _brushStart = Color.Empty;
		private Color _brushEnd = Color.Empty;

		private Color _border = Color.Empty;

		private Color _highlightStart = Color.Empty;
		private Color _highlightEnd = Color.Empty;

		private Color _shadow = Color.Empty;

		public Color Shadow 
		{
			get
			{
				return this._shadow;
			}
			set
			{
				this._shadow = value;
			}
		}

		public Color HighlightEnd 
		{
			get
			{
				return this._highlightEnd;
			}
			set
			{
				this._highlightEnd = value;
			}
		}

		public Color HighlightStart 
		{
			get
			{
				return this._highlightStart;
			}
			set
			{
				this._highlightStart = value;
			}
		}

		public Color Border 
		{
			get
			{
				return this._border;
			}
			set
			{
				this._border = value;
			}
		}

		public Color BrushEnd 
		{
			get
			{
				return this._brushEnd;
			}
			set
			{
				this._brushEnd = value;
			}
		}

		public Color BrushStart 
		{
			get
			{
				return this._brushStart;
			}
			set
			{
				this._brushStart = value;
			}
		}

		public Color Foreground 
		{
			get
			{
				return this._foreground;
			}
			set
			{
				this._foreground = value;
			}
		}

		public Color Text 
		{
			get
			{
				return this._text;
			}
			set
			{
				this._text = value;
			}
		}

		public Color Background 
		{
			get
			{
				return this._background;
			}
			set
			{
				this._background = value;
			}
		}

	}
}
