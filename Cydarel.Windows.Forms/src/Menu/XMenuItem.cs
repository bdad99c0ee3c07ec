/*
 * Paints a menu entry itself in two passes: the background pass draws the shadow, white body,
 * gradient image band, borders and highlight, then the foreground pass draws the text, the
 * shortcut label, a submenu arrow and the image on top. The top and bottom edge lines depend on
 * where the item sits in its parent's list. Changing the shortcut raises ShortcutChanged and
 * repaints. Mark and UnMark switch the highlight and cursor, then repaint at once.
 */
namespace Cydarel.Windows.Forms.Menu
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;

	/// <summary>
	/// Owner drawn menu item with image, shortcut and highlight.
	/// </summary>
	[Serializable,
	ToolboxItem(false),
	Designer(typeof(Cydarel.Windows.Forms.Menu.XMenuItemDesigner)),
	DesignerSerializer(typeof(Cydarel.Windows.Forms.Menu.XMenuItemCodeSerializer), typeof(CodeDomSerializer))]
	public sealed class XMenuItem : XMenuBaseItem
	{
		#region Member Variables

		private System.ComponentModel.Container components = null;
		private Image _image = null;
		private Shortcut _shortCut = Shortcut.None;
		/// <summary>
		/// Width in pixels of the gradient band on the left; text starts 5 pixels past it and the
		/// image is drawn at x = 7.
		/// </summary>
		private int _bandWidth = 27;
		private bool _isSeperator = false;

		/// <summary>
		/// Occurs when shortcut is changed.
		/// </summary>
		public event EventHandler ShortcutChanged;

		#endregion

		#region Properties

		/// <summary>
		/// Get or set Seperator flag.
		/// </summary>
		public bool IsSeperator
		{
			get{ return _isSeperator; }
			set{ _isSeperator = value; }
		}

		/// <summary>
		/// Get or set shortcut.
		/// </summary>
		public Shortcut Shortcut
		{
			get{ return _shortCut; }
			// Raising the event and repainting happen on every assignment, even when the value is
			// unchanged.
			set{ _shortCut = value; OnShortcutChanged(); }
		}

		/// <summary>
		/// Get or set image.
		/// </summary>
		public Image Image
		{
			get{ return _image; }
			set{ _image = value; }
		}

		#endregion

		#region Constructor

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public XMenuItem()
		{
			InitializeComponent();
		}

		#endregion

		#region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.Name = "XMenuItem";
			this.Size = new System.Drawing.Size(150, 22);
		}
		#endregion

		private void OnShortcutChanged()
		{
			if(ShortcutChanged != null)
				ShortcutChanged(this, EventArgs.Empty);

			// Refresh repaints synchronously, so the new shortcut label shows at once.
			Refresh();
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{	
			base.OnPaintBackground(pevent);
			base.OnPaintBackground(pevent);
			// The shadow strip is drawn only at run time, when there is no site or the site is not
			// in design mode.
			if(Site == null || !Site.DesignMode)
				DrawShadow(pevent.Graphics);

			pevent.Graphics.FillRectangle(Brushes.White, 0, 0, (this.Width-ShadowWidth), Height);
			
			// The gradient rectangle runs from -5 to _bandWidth+5 (from -5 to 32 with the default
			// 27), while only 0 to 27 is filled. The band therefore shows only the middle of the
			// white-to-blue blend.
			LinearGradientBrush lgb = new LinearGradientBrush(new Rectangle(-5, 0, _bandWidth+10, Height), Color.White, Color.CornflowerBlue, LinearGradientMode.Horizontal);
			pevent.Graphics.FillRectangle(lgb, 0, 0, _bandWidth, Height);
			lgb.Dispose();
			
			pevent.Graphics.DrawLine(Pens.DarkBlue, 0, 2, 0, Height);
			pevent.Graphics.DrawLine(Pens.DarkBlue, (this.Width-ShadowWidth), 2, (this.Width-ShadowWidth), Height);
			pevent.Graphics.DrawLine(Pens.DarkBlue, 0, 0, 0, Height);
			pevent.Graphics.DrawLine(Pens.DarkBlue, (this.Width-ShadowWidth), 0, (this.Width-ShadowWidth), Height);

			// The top border is drawn only from the parent item's right edge (less the shadow) to
			// this item's right edge. The stretch to the left of that point has no line.
			if(ParentMenuItem != null)
			{
				if(IsTopItem && IsBottomItem)
				{
					pevent.Graphics.DrawLine(Pens.White, 1, 0, _bandWidth, 0);
					pevent.Graphics.DrawLine(Pens.DarkBlue, ParentMenuItem.Width-1-ShadowWidth, 0, (this.Width-ShadowWidth), 0);
					pevent.Graphics.DrawLine(Pens.DarkBlue, 0, this.Height-1, (this.Width-ShadowWidth), this.Height-1);
				}
				else if(IsTopItem)
				{
					pevent.Graphics.DrawLine(Pens.White, 1, 0, _bandWidth, 0);
					pevent.Graphics.DrawLine(Pens.DarkBlue, ParentMenuItem.Width-1-ShadowWidth, 0, (this.Width-ShadowWidth), 0);
				}
				else if(IsBottomItem)
				{
					pevent.Graphics.DrawLine(Pens.DarkBlue, 0, this.Height-1, (this.Width-ShadowWidth), this.Height-1);
				}
			}

			// The highlight is painted during the background pass, so the text, arrow and image
			// drawn in OnPaint stay on top of it.
			DrawHighlight(pevent.Graphics);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Font menuFont = SystemInformation.MenuFont;
			SizeF textSize = CalcTextSize(e.Graphics, this.Text, menuFont);
			// Text is centred vertically. For example, with Height 22 and a 14-pixel-high string,
			// y is (22-14)/2 = 4.
			e.Graphics.DrawString(this.Text, menuFont, Brushes.Black, _bandWidth+5, (Height-textSize.Height) / 2);
			this.DrawShortcut(e.Graphics, menuFont);

			if(this.MenuItems.Count > 0)
			{
				this.DrawArrow(e.Graphics);
			}
			this.DrawPicture(e.Graphics);
		}

		private void DrawShortcut(Graphics graph, Font menuFont)
		{
			string shortcutText = null;
			int textPos = 0;
			
			if(graph != null)
			{
				// Only Alt0, Alt1 and Alt2 produce a label. Any other value leaves shortcutText
				// null, and nothing is drawn.
				switch(this.Shortcut)
				{
					case Shortcut.Alt0:
						shortcutText = "Alt+0";
						break;
					case Shortcut.Alt1:
						shortcutText = "Alt+1";
						break;
					case Shortcut.Alt2:
						shortcutText = "Alt+2";
						break;
				}

				if(shortcutText != null)
				{
					SizeF textSize = CalcTextSize(graph, shortcutText, menuFont);

					// The label is right-aligned with a 20-pixel margin. For example, Width 150
					// and a 40-pixel label give x = 150-60 = 90.
					textPos = Width - ((int)textSize.Width + 20);
					graph.DrawString(shortcutText, menuFont, Brushes.Black, textPos, (Height-textSize.Height) / 2);
				}
			}
		}

		private void DrawArrow(Graphics graph)
		{
			if(graph != null)
			{
				// The arrow glyph sits 15 pixels from the right edge. With Height 22 its top is at
				// (22-8)/2 = 7.
				ControlPaint.DrawMenuGlyph(graph, Width-15, (Height-8)/2, 10, 10, MenuGlyph.Arrow);
			}
		}

		private void DrawCheckbox(Graphics graph)
		{
		}

		private void DrawHighlight(Graphics graph)
		{
			if(graph != null && IsHighlight && !IsSeperator)
			{
				// The rectangle is inset 3 pixels on each side, less the shadow. Its top and
				// height shift so it clears the border lines drawn on the first or last item. With
				// Height 22, a lone item's box spans y 2 to 20.
				if(IsTopItem && IsBottomItem)
				{
					graph.FillRectangle(Brushes.Bisque, 3, 2, (Width-ShadowWidth-6), Height-4);
					graph.DrawRectangle(Pens.DarkBlue, 3, 2, (Width-ShadowWidth-6), Height-4);
				}
				else if(IsTopItem)
				{
					graph.FillRectangle(Brushes.Bisque, 3, 2, (Width-ShadowWidth-6), Height-3);
					graph.DrawRectangle(Pens.DarkBlue, 3, 2, (Width-ShadowWidth-6), Height-3);
				}
				else if(IsBottomItem)
				{
					graph.FillRectangle(Brushes.Bisque, 3, 0, (Width-ShadowWidth-6), Height-3);
					graph.DrawRectangle(Pens.DarkBlue, 3, 0, (Width-ShadowWidth-6), Height-3);
				}
				else
				{
					graph.FillRectangle(Brushes.Bisque, 3, 0, (Width-ShadowWidth-6), Height-1);
					graph.DrawRectangle(Pens.DarkBlue, 3, 0, (Width-ShadowWidth-6), Height-1);
				}
			}
		}

		private void DrawPicture(Graphics graph)
		{
			if(Image != null && graph != null)
			{
				// The image is centred vertically and is not scaled to the band.
				graph.DrawImage(Image, 7, (Height-Image.Height) / 2);
			}
		}

		private void DrawShadow(Graphics graph)
		{
			// The shadow is a strip of ShadowWidth pixels along the right edge, outside the white
			// body filled later.
			graph.FillRectangle(Brushes.DarkGray, Width-ShadowWidth, 0, ShadowWidth, Height);
		}
		
		internal void Mark()
		{
			// Both methods clear IsClicked and repaint right away. Mark sets the highlight with an
			// arrow cursor; UnMark removes it and restores the default cursor.
			IsClicked = false;
			IsHighlight = true;
			this.Cursor = System.Windows.Forms.Cursors.Arrow;

			Refresh();
		}

		internal void UnMark()
		{
			IsClicked = false;
			IsHighlight = false;
			this.Cursor = System.Windows.Forms.Cursors.Default;

			Refresh();
		}

		#endregion
	}
}
