/*
 * A draggable bar panel that lives inside an XToolbar and draws itself from that toolbar's theme.
 * Changing Row raises RowChanged and then asks the owning toolbar to lay out all its bars again,
 * while changing IsMenu raises IsMenuChanged and repaints. Pressing the mouse in the six-pixel
 * grip strip at the left edge starts a drag-and-drop with the bar itself as the data, which the
 * toolbar's drag handlers pick up to move it. Toolbar must be assigned before the bar is created
 * or painted, or given a new Row, because those paths read it without a null check. A companion
 * designer serializer adds a transparent BackColor assignment to the generated code.
 */
using System;
namespace Cydarel.Windows.Forms.Toolbar
{	
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;
	using System.CodeDom;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using Cydarel.Core.Drawing;
	
	/// <summary>
	/// Routes designer code generation through XCommandBarCodeSerializer, so the emitted code also
	/// sets BackColor to transparent.
	/// </summary>
	[DesignerSerializer(typeof(XCommandBarCodeSerializer), typeof(CodeDomSerializer))]
	public class XCommandBar : Panel
	{
		private bool _isMenu = false;
		private XToolbar _toolbar = null;
		private int _row = 1;
		private int _minWidth = 30;

		#region Events
		public event EventHandler IsMenuChanged;
		public event EventHandler RowChanged;
		#endregion

		#region Properties
		/// <summary>
		/// Hidden from the property grid and editor completion; reads and writes go straight to the
		/// base Location.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Point Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		/// <summary>
		/// Holds the last value assigned through the write-only Size property below.
		/// </summary>
		private Size _size;
		/// <summary>
		/// Write-only and hidden from browsing; because it hides rather than overrides, assignments
		/// made through a Control or Panel reference, or through Width and Height, do not reach
		/// _size.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Size Size
		{
			set
			{
				_size = value;
				base.Size = value;
			}
		}

		/// <summary>
		/// UpdateControls resets the bar to this width on every layout, and MoveBar uses it as the
		/// lower bound when it stretches a neighbour.
		/// </summary>
		[DefaultValue(30)]
		public int MinWidth 
		{
			get
			{
				return _minWidth;
			}
			set
			{
				_minWidth = value;
			}
		}

		/// <summary>
		/// Rows are numbered from 1; setting this raises RowChanged and then lays out the whole
		/// owning toolbar again, unless that toolbar has paused updates during a drag.
		/// </summary>
		public int Row
		{
			get
			{
				return _row;
			}
			set
			{
				_row = value;
				OnRowChanged();
			}
		}

		internal XToolbar Toolbar
		{
			get
			{
				return _toolbar;
			}
			set
			{
				_toolbar = value;
			}
		}

		/// <summary>
		/// Switches painting between the full rounded bar with a four-dot grip and a bare three-dot
		/// grip; setting it raises IsMenuChanged and repaints.
		/// </summary>
		public bool IsMenu
		{
			get
			{
				return _isMenu;
			}
			set
			{
				_isMenu = value;
				OnIsMenuChanged();
			}
		}
		#endregion

		#region Constructor
		public XCommandBar()
		{
		}
		#endregion

		#region Event cycling
		private void OnIsMenuChanged()
		{
			if (IsMenuChanged != null)
			{
				IsMenuChanged(this, EventArgs.Empty);
			}

			Refresh();
		}

		private void OnRowChanged()
		{
			if (RowChanged != null)
			{
				RowChanged(this, EventArgs.Empty);
			}
			Toolbar.UpdateControls();
		}
		#endregion

		#region Overridden methods
		/// <summary>
		/// Sizes the bar to one menu-height band and half the toolbar's width, e.g. a 600-pixel
		/// toolbar gives 300; UpdateControls later resets the width to MinWidth.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl ();

			Height = SystemInformation.MenuHeight;
			Width = Toolbar.Width / 2;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			Refresh();
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged (e);

		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			LinearGradientBrush brush = null;
			GraphicsPath path = null;
			Graphics g = null;

			base.OnPaintBackground (pevent);
			
			// connect graphics to drawing device, control or driver
			if( pevent.Graphics == null )
			{
				g = this.CreateGraphics();
			}
			else
			{
				g = pevent.Graphics;
			}

			// Non-menu bars first fill a rounded rectangle in the border colour over the whole
			// bar, then a vertical gradient over all but the right 10 pixels, so that strip stays
			// in the border colour.
			if (!IsMenu)
			{
				// start with border					
				path = PaintHelper.CreateRoundRectPath(0, 0, Width, Height, 4);
				g.FillPath(new SolidBrush(Toolbar.Theme.Border), path);
				
				// draw background
				brush = new LinearGradientBrush(new Rectangle(0, 0, this.Width - 10, this.Height), Toolbar.Theme.BrushEnd, Toolbar.Theme.BrushStart, LinearGradientMode.Vertical);
				path = PaintHelper.CreateRoundRectPath(0, 0, Width - 10, Height, 4);
				g.FillPath(brush, path);
				
				// Each white 2x2 dot sits one pixel right of and below a foreground dot drawn over
				// it, leaving a highlight edge; the dots at x 3 to 5 fall inside the six-pixel
				// strip that IsMousePosValid treats as the grip.
				g.FillRectangle(Brushes.White, 4, 4, 2, 2);
				g.FillRectangle(Brushes.White, 4, 8, 2, 2);
				g.FillRectangle(Brushes.White, 4, 12, 2, 2);
				g.FillRectangle(Brushes.White, 4, 16, 2, 2);							
				g.FillRectangle(new SolidBrush(Toolbar.Theme.Foreground), 3, 3, 2, 2);
				g.FillRectangle(new SolidBrush(Toolbar.Theme.Foreground), 3, 7, 2, 2);
				g.FillRectangle(new SolidBrush(Toolbar.Theme.Foreground), 3, 11, 2, 2);
				g.FillRectangle(new SolidBrush(Toolbar.Theme.Foreground), 3, 15, 2, 2);							
			}
			else
			{		
				// Menu bars paint no background, only three grip dots, each one pixel lower than
				// the non-menu positions.
				g.FillRectangle(Brushes.White, 4, 5, 2, 2);
				g.FillRectangle(Brushes.White, 4, 9, 2, 2);
				g.FillRectangle(Brushes.White, 4, 13, 2, 2);
				
				g.FillRectangle(new SolidBrush(Toolbar.Theme.Foreground), 3, 4, 2, 2);
				g.FillRectangle(new SolidBrush(Toolbar.Theme.Foreground), 3, 8, 2, 2);
				g.FillRectangle(new SolidBrush(Toolbar.Theme.Foreground), 3, 12, 2, 2);							
			}

		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
		}

		/// <summary>
		/// Only the x coordinate counts: any point in the left six pixels, x 0 to 5, is on the grip
		/// whatever its y.
		/// </summary>
		private bool IsMousePosValid(int x, int y)
		{
			if (x < 6)
			{
				return true;
			}
			return false;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);

			if (IsMousePosValid(e.X, e.Y))
			{
				// The move cursor marks the area where a press will start a drag.
				Cursor = Cursors.SizeAll;
			}
			else
			{
				Cursor = Cursors.Default;
			}
		}

		private void InitializeComponent()
		{																				
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "XCommandBar";
		}
		
		/// <summary>
		/// Starts a move drag with the bar itself as the payload; XToolbar's drag handlers read it
		/// back with GetData(typeof(XCommandBar)). DoDragDrop does not return until the drag ends.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if (IsMousePosValid(e.X, e.Y))
			{
				DoDragDrop(this, DragDropEffects.Move);
			}
		}
		#endregion
	}
	
	#region CommandBar Serializer
	
	
	/// <summary>
	/// Lets Panel's serializer produce the usual statements, then appends one more that forces a
	/// transparent background.
	/// </summary>
	internal class XCommandBarCodeSerializer : CodeDomSerializer
	{		
		public XCommandBarCodeSerializer()
		{
		}
		
		
		/// <summary>
		/// Reading designer code back is left entirely to the Panel serializer.
		/// </summary>
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{		
			return GetBaseSerializer(manager).Deserialize(manager, codeObject);
		}
		
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{												
			CodeDomSerializer baseClassSerializer = null;
			CodeStatementCollection stmts = null;
			
			baseClassSerializer = GetBaseSerializer(manager);
			
			// When no Panel serializer is available, null is returned and nothing is emitted.
			if (baseClassSerializer != null)
			{
				stmts = baseClassSerializer.Serialize(manager, value) as CodeStatementCollection;
				XCommandBar xCommandBar = value as XCommandBar;

				// For a bar named xCommandBar1 this appends this.xCommandBar1.BackColor =
				// System.Drawing.Color.Transparent; after the base statements, so it runs after
				// any BackColor they set.
				if (stmts != null && xCommandBar != null)
				{
					CodeThisReferenceExpression CodeThisReference = new CodeThisReferenceExpression();
					CodeFieldReferenceExpression CommandBarReference = new CodeFieldReferenceExpression(CodeThisReference, manager.GetName(xCommandBar));
					CodePropertyReferenceExpression backColorProperty = new CodePropertyReferenceExpression(CommandBarReference, "BackColor");																	
					CodeAssignStatement assignStmt = new CodeAssignStatement(backColorProperty, new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(typeof(Color)), "Transparent"));

					stmts.Add(assignStmt);
				}
			}
			
			return stmts;
		}
		
		
		/// <summary>
		/// Asks for the serializer registered for Panel, XCommandBar's base type; asking for
		/// XCommandBar itself would resolve back to this class through its DesignerSerializer
		/// attribute.
		/// </summary>
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer)
				manager.GetSerializer(typeof(XCommandBar).BaseType,
				typeof(CodeDomSerializer));
		}				
	}
	
	
	#endregion
}
