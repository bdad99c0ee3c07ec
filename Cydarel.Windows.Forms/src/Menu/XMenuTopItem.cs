/*
 * Paints a top-level menu entry whose width follows its text, with one look when highlighted and
 * another when clicked. The attributes tie it to XMenuTopItemDesigner and
 * XMenuTopItemCodeSerializer for design time and keep it out of the toolbox. Each paint pass
 * measures Text in MenuFont and sets Width to that width plus 10. The highlighted look is checked
 * first and wins over the clicked one; in any other state only the base background is drawn.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace Cydarel.Windows.Forms.Menu {
	/// <summary>
	/// Zusammenfassung für XMenuTopItem.
	/// </summary>
	[DesignerAttribute(typeof(XMenuTopItemDesigner))]
	[DesignerSerializer(typeof(XMenuTopItemCodeSerializer), typeof(CodeDomSerializer))]
	[Serializable()]
	[ToolboxItem(false)]
	public sealed class XMenuTopItem : XMenuBaseItem {

		private System.ComponentModel.Container components = null;

		public XMenuTopItem() {
			// Für Windows Forms Designer-Unterstützung
			InitializeComponent();
			this.IsParent = true;
		}

		protected override void Dispose (bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose ();
				}
			}
			base.Dispose (disposing);
		}

		private void InitializeComponent() {
			this.Name = "XMenuTopItem";
			this.Size = new System.Drawing.Size(150, 20);
		}

		protected override void OnPaintBackground (PaintEventArgs pevent) {

			base.OnPaintBackground (pevent);

			// Width is set here as well as in OnPaint, so the fills below already use the width
			// that fits the current text.
			System.Drawing.SizeF textSize = CalcTextSize(pevent.Graphics, this.Text, this.MenuFont);
			
			this.Width = (int) textSize.Width + 10;
			
			if (IsHighlight == true) {
				System.Drawing.Drawing2D.LinearGradientBrush linGrBrush = null;
				
				// The gradient rectangle starts 10 pixels above the control, so the visible top
				// begins partway into the colour blend.
				linGrBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
					new Rectangle(0, -10, this.Width-ShadowWidth, this.Height+10), 
					Color.Cornsilk, 
					Color.NavajoWhite, 
					System.Drawing.Drawing2D.LinearGradientMode.Vertical);

				pevent.Graphics.FillRectangle(linGrBrush , 0, 0, this.Width-ShadowWidth, this.Height);
				linGrBrush.Dispose();
				pevent.Graphics.DrawRectangle(System.Drawing.Pens.DarkBlue, 0, 0, this.Width-1-ShadowWidth , this.Height-1);
					
			} else if (this.IsClicked == true) {
            
                // The shadow is drawn only at run time, meaning when there is no site or the site
                // is not in design mode.
                if (this.Site == null || !this.Site.DesignMode) {
					this.DrawShadow(pevent.Graphics);
				}
				
				System.Drawing.Drawing2D.LinearGradientBrush linGrBrush = null;
				linGrBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
					new Rectangle(0, -10, this.Width-ShadowWidth, this.Height+10), 
					Color.White, 
					Color.LightSteelBlue, 
					System.Drawing.Drawing2D.LinearGradientMode.Vertical);
	
				pevent.Graphics.FillRectangle(linGrBrush , 0, 0, this.Width-ShadowWidth, this.Height);
				linGrBrush.Dispose();
				// Left, top and right edges are drawn and the bottom is left open.
				pevent.Graphics.DrawLine(System.Drawing.Pens.DarkBlue, 0, this.Height, 0, 0);
				pevent.Graphics.DrawLine(System.Drawing.Pens.DarkBlue, 0, 0, this.Width-1-ShadowWidth , 0);
				pevent.Graphics.DrawLine(System.Drawing.Pens.DarkBlue, this.Width-1-ShadowWidth , 0, this.Width-1-ShadowWidth , this.Height);
			}
		}

		protected override void OnPaint(PaintEventArgs e) {

			base.OnPaint (e);
			
			System.Drawing.SizeF textSize = CalcTextSize(e.Graphics, this.Text, this.MenuFont);
			this.Width  = (int) textSize.Width + 10;
			// Centres the text; a measured width of 40 gives Width 50 and x = (50 - 40) / 2 = 5.
			e.Graphics.DrawString(this.Text, this.MenuFont, System.Drawing.Brushes.Black, (this.Width - textSize.Width) / 2, (this.Height - textSize.Height) / 2);
		}

		private void DrawShadow(System.Drawing.Graphics graph) {
			// Fills a strip ShadowWidth wide along the right edge, starting ShadowWidth below the
			// top.
			graph.FillRectangle(System.Drawing.Brushes.DarkGray, this.Width-ShadowWidth, ShadowWidth, ShadowWidth, this.Height-ShadowWidth);
		}
	}
}
