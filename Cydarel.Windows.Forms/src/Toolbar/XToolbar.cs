/*
 * Arranges the XCommandBar children of a top-docked panel into bands BandHeight pixels tall, and a
 * bar's Row picks its band. Bars come and go through the CommandBars collection, whose Add, Insert
 * and Remove events parent the bar and call UpdateControls to lay out every row again. Dragging a
 * bar's grip runs the drag handlers, which pick a row from the cursor's Y, move the bar and resize
 * the toolbar to MaxRows bands, with _update cleared so that the Row setter's re-layout does not
 * undo the move. Painting uses a theme loaded lazily from ThemeStyle, and a designer serializer
 * emits one CommandBars.Add call per bar.
 */
namespace Cydarel.Windows.Forms.Toolbar
{		
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Data;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.CodeDom;
	using Cydarel.Core.Drawing.Themes;
	using Cydarel.Core.Design;
	
	/// <summary>
	/// ParentControlDesigner lets controls be dropped onto the toolbar at design time; the
	/// serializer attribute adds the CommandBars.Add calls to the generated code.
	/// </summary>
	[Designer(typeof(ParentControlDesigner))]	
	[DesignerSerializer(typeof(XToolbarCodeSerializer), typeof(CodeDomSerializer))]
	public sealed class XToolbar : Panel
	{			
		#region Events
		public event EventHandler ThemeChanged;
		public event EventHandler ThemeStyleChanged;
		#endregion
		#region Variables 			
		private XCommandBarsCollection _commandBars = null;
		private ThemeStyle _themeStyle = ThemeStyle.BLUE;
		private Theme _theme = null;
		private int _leftMargin = 5;
		private int _topMargin = 2;
		/// <summary>
		/// Defaults to the system menu height, the same height each XCommandBar gives itself on
		/// creation.
		/// </summary>
		private int _bandHeight = SystemInformation.MenuHeight;
		private XCommandBar _draggedBar = null;
		/// <summary>
		/// While this is false, UpdateControls returns at once; the drag code clears it while
		/// setting a bar's Row, whose setter would otherwise lay out all bars again and snap the
		/// dragged one back.
		/// </summary>
		private bool _update = true;
		#endregion
		#region Properties
		[DefaultValue(typeof(ThemeStyle), "BLUE")]
		public ThemeStyle ThemeStyle
		{
			get
			{
				return _themeStyle;
			}
			// Loading the theme for the new style replaces any Theme set directly, and only
			// ThemeStyleChanged is raised, not ThemeChanged.
			set
			{
				_themeStyle = value;
				_theme = ThemeManager.LoadTheme(value);
				OnThemeStyleChanged();
			}
		}

		[DefaultValue(typeof(Theme))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(ObjectEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Theme Theme
		{
			// Loaded from the current ThemeStyle on first read, so it falls back to the BLUE theme
			// unless a style or theme was set earlier.
			get
			{
				if (_theme == null)
				{
					_theme = ThemeManager.LoadTheme(ThemeStyle);
				}
				return _theme;
			}
			set
			{
				_theme = value;
				OnThemeChanged();
			}
		}

		private int TopMargin
		{
			get
			{
				return _topMargin;
			}
			set
			{
				_topMargin = value;
			}
		}

		internal int BandHeight
		{
			get
			{
				return _bandHeight;
			}
			set
			{
				_bandHeight = value;
			}
		}

		private int LeftMargin
		{
			get
			{
				return _leftMargin;
			}
			set
			{
				_leftMargin = value;
			}
		}

		private XCommandBar DraggedBar
		{
			get
			{
				return _draggedBar;
			}
			set
			{
				_draggedBar = value;
			}
		}        

		/// <summary>
		/// Highest Row among the bars, or 0 when there are none; rows need not be contiguous, so
		/// bars in rows 1 and 3 give 3 and leave an empty band between them.
		/// </summary>
		internal int MaxRows
		{
			get
			{
				int maxRow = 0;

				foreach (XCommandBar bar in CommandBars)
				{
					if (maxRow < bar.Row)
					{
						maxRow = bar.Row;
					}
				}
				
				return maxRow;
			}
		}
        
		/// <summary>
		/// Created on first access with the add and remove handlers attached; CollectionBase's
		/// Clear and RemoveAt, and the indexer setter, change the list without raising those
		/// events, so Controls and the layout stay as they were.
		/// </summary>
		public XCommandBarsCollection CommandBars
		{
			get
			{
				if (_commandBars == null)
				{
					_commandBars = new XCommandBarsCollection();
					_commandBars.ItemAdded += new XCommandBarHandler(XCommandBarAdded);
					_commandBars.ItemRemoved += new XCommandBarHandler(XCommandBarRemoved);
				}

				return _commandBars;
			}
		}

		#endregion
		#region Constructor
		public XToolbar()
		{			
		}
		#endregion
		#region Overridden methods
		/// <summary>
		/// Docks to the top and sizes to fit every row, e.g. bars in rows 1 and 2 with a 20-pixel
		/// band give 40; AllowDrop lets the drag events below fire.
		/// </summary>
		protected override void OnCreateControl()
		{			
			base.OnCreateControl ();
			Dock = DockStyle.Top;

			Height = MaxRows * BandHeight;
			AllowDrop = true;		
		}
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter (drgevent);

			// Accepts only drags whose payload is an XCommandBar, as started from a bar's grip.
			if (drgevent.Data.GetDataPresent(typeof(XCommandBar)))
			{
				drgevent.Effect = DragDropEffects.Move;
			}
			else
			{
				drgevent.Effect = DragDropEffects.None;
			}
		}
		
		/// <summary>
		/// Both the drop and every drag-over move the bar, so it follows the cursor during the drag
		/// rather than jumping on release.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop (drgevent);
			DraggedBar = drgevent.Data.GetData(typeof(XCommandBar)) as XCommandBar;
			MoveBar();
		}

		
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver (drgevent);
			DraggedBar = drgevent.Data.GetData(typeof(XCommandBar)) as XCommandBar;
			MoveBar();
		}

		
		/// <summary>
		/// The bar kept from the last drag-over is put in the row under the cursor; with a 20-pixel
		/// band, a Y of 50 gives 50 / 20 + 1 = row 3, and the height grows to cover it.
		/// </summary>
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);
			Point mousePosition = CalcMousePosition();

			if (DraggedBar != null)
			{
				_update = false;
				DraggedBar.Row = mousePosition.Y / BandHeight + 1;
				Height = MaxRows * BandHeight;
				_update = true;
			}
		}
		
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			LinearGradientBrush brush = null;

			base.OnPaintBackground (pevent);
			
			// The ramp spans one and a half times the width but only the visible width is filled,
			// so the right edge stops two thirds of the way from BrushStart to BrushEnd, e.g.
			// width 400 paints 400 pixels of a 600-pixel ramp.
			brush = new LinearGradientBrush(new Rectangle(0, 0, Width + Width / 2, Height), Theme.BrushStart, Theme.BrushEnd, LinearGradientMode.Horizontal);
			pevent.Graphics.FillRectangle(brush, 0, 0, Width, Height);
			brush.Dispose();
		}
		#endregion
		#region CommandBar Collection events
		private void XCommandBarAdded(XCommandBar bar)
		{
			// The bar needs its toolbar before Controls.Add creates it on a toolbar already shown.
			bar.Toolbar = this;
			Controls.Add (bar);			
			// Index 0 brings the bar to the front of the z-order before the rows are laid out
			// again.
			Controls.SetChildIndex (bar, 0);
			UpdateControls();
		}
		
		private void XCommandBarRemoved(XCommandBar bar)
		{
			Controls.Remove (bar);
			UpdateControls();
		}
		#endregion				
		#region Update controls
		/// <summary>
		/// Positions bars row by row: for each row from 1 to MaxRows, bars in collection order are
		/// reset to MinWidth and placed side by side from LeftMargin at the row's top. With
		/// LeftMargin 5 and two row-1 bars of MinWidth 30, they land at Left 5 and 35, Top 0. Any
		/// widths set by MoveBar are discarded.
		/// </summary>
		internal void UpdateControls()
		{	
			int left = 0;
			bool setTheme = false;

			if (!_update)
			{
				return;
			}

			for (int i = 1; i <= MaxRows; i++)
			{
				left = LeftMargin;				
				foreach (XCommandBar bar in CommandBars)
				{
					// Only during the pass for row 1 is every bar, whatever its row, linked to
					// this toolbar and given a transparent background; with no bars MaxRows is 0
					// and nothing runs.
					if (!setTheme)
					{
						bar.Toolbar = this;
						bar.BackColor = Color.Transparent;
					}
					if (bar.Row == i)
					{						
						bar.Width = bar.MinWidth;
						bar.Left = left;							
						bar.Top = (bar.Row - 1) * BandHeight;															
						left += bar.Width;							
					}
				} 
				setTheme = true;
			}			
		}
		#endregion				
		#region Events cycling
		private void OnThemeStyleChanged()
		{
			if (ThemeStyleChanged != null)
			{
				ThemeStyleChanged(this, EventArgs.Empty);
			}

			Refresh();
		}

		private void OnThemeChanged()
		{
			if (ThemeChanged != null)
			{
				ThemeChanged(this, EventArgs.Empty);
			}

			Refresh();
		}
		#endregion
		#region Drag & Drop
		/// <summary>
		/// Gives the cursor in client coordinates of the parent Form, not of the toolbar; when the
		/// parent is not a Form the result is (0, 0), which MoveBar reads as row 1 at left 0.
		/// </summary>
		private Point CalcMousePosition()
		{
			Form pForm = null;
			Point pPoint = new Point(0, 0);

			pForm = Parent as Form;
			if (pForm != null)
			{
				pPoint = pForm.PointToClient(Cursor.Position);
			}

			return pPoint;
		}

		/// <summary>
		/// Moves the dragged bar to the cursor unless the cursor is too far right for the whole bar
		/// to fit; e.g. a 30-pixel bar on a 500-pixel toolbar does not move once x reaches 470.
		/// </summary>
		private void MoveBar()
		{
			if (DraggedBar != null)
			{
				Point mousePosition = CalcMousePosition();
				_update = false;

				if (mousePosition.X < Width - DraggedBar.Width)
				{
					// set row
					DraggedBar.Row = mousePosition.Y / BandHeight + 1;							
					// update width of other controls
					foreach (XCommandBar bar in CommandBars)
					{
						if (bar.Row == DraggedBar.Row)
						{
							if (!bar.Equals(DraggedBar) && bar.Left < DraggedBar.Left)
							{
								bar.Width = DraggedBar.Left - bar.Left;
								if (bar.Width <= bar.MinWidth)
								{
									bar.Width = bar.MinWidth;
								}
							}
						}
					}

					// move it to next postion
					DraggedBar.Left = mousePosition.X;
					DraggedBar.Top = (DraggedBar.Row -1) * BandHeight;

					// Recomputes the height from MaxRows, which also shrinks the toolbar when the
					// move left the last row empty.
					Height = MaxRows * BandHeight;																		
				}
				
				_update = true;
			}
		}
		#endregion
		#region XCommandBarsCollection
		internal delegate void XCommandBarHandler(XCommandBar bar);

		/// <summary>
		/// Typed bar list; Add, Insert and Remove raise notifications, while the indexer setter
		/// skips the toolbar update.
		/// </summary>
		public sealed class XCommandBarsCollection : CollectionBase
		{
			internal event XCommandBarHandler ItemAdded;
			internal event XCommandBarHandler ItemRemoved;
			public XCommandBar this[int index]
			{
				get
				{
					return List[index] as XCommandBar;
				}
				set
				{
					List[index] = value;
				}
			}

			/// <summary>
			/// The index also sets the bar's order within its row, because UpdateControls places
			/// bars in collection order; ItemAdded then parents the bar and lays out the rows.
			/// </summary>
			public void Insert(int index, XCommandBar item)
			{
				List.Insert(index, item);
				if (ItemAdded != null)
				{
					ItemAdded(item);
				}
			}
			
			/// <summary>
			/// ItemRemoved lets the toolbar drop the bar from Controls and lay out the rest again.
			/// </summary>
			public void Remove(XCommandBar item)
			{
				List.Remove(item);
				if (ItemRemoved != null)
				{
					ItemRemoved(item);
				}
			}
			
			public bool Contains(XCommandBar item)
			{
				return List.Contains(item);
			}

			public int IndexOf(XCommandBar item)
			{
				return List.IndexOf(item);
			}

			/// <summary>
			/// Returns the new index, as IList.Add does, after ItemAdded has parented and placed
			/// the bar.
			/// </summary>
			public int Add(XCommandBar item)
			{
				int retVal = List.Add(item);
				if (ItemAdded != null)
				{
					ItemAdded(item);
				}
				return retVal;
			}
		}
		#endregion
	}
	#region Serializer

	/// <summary>
	/// Keeps Panel's statements and adds the bar registrations needed to rebuild the collection.
	/// </summary>
	public class XToolbarCodeSerializer : CodeDomSerializer
	{
		
		public XToolbarCodeSerializer()
		{
		}
		
		/// <summary>
		/// Reading code back is left to the Panel serializer; the emitted Add calls rebuild the
		/// collection when the generated code runs.
		/// </summary>
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject)
		{
			return GetBaseSerializer(manager).Deserialize(manager, codeObject);
		}
		
		public override object Serialize(IDesignerSerializationManager manager, object value)
		{
			CodeDomSerializer baseClassSerializer = null;
			CodeStatementCollection expressions = null;

			baseClassSerializer = GetBaseSerializer(manager);

			if (baseClassSerializer != null)
			{				
				XToolbar xToolbar;
				expressions = baseClassSerializer.Serialize(manager, value) as CodeStatementCollection;
				xToolbar = value as XToolbar;
				
				
				if (expressions != null && xToolbar != null)
				{
					// For each bar in collection order this appends a call such as
					// this.xToolbar1.CommandBars.Add(this.xCommandBar1); replaying the calls in
					// the same order restores each bar's place within its row.
					foreach (XCommandBar bar in xToolbar.CommandBars)
					{
						CodeThisReferenceExpression thisReference = new CodeThisReferenceExpression();					
						CodeFieldReferenceExpression ToolbarReference = new CodeFieldReferenceExpression(thisReference, manager.GetName(xToolbar));					
						CodeFieldReferenceExpression barReference = new CodeFieldReferenceExpression(thisReference, manager.GetName(bar));																
						CodeMethodInvokeExpression AddBarExpression;
						CodePropertyReferenceExpression commandBars = new CodePropertyReferenceExpression(ToolbarReference, "CommandBars");
							
						AddBarExpression = new CodeMethodInvokeExpression(commandBars, "Add", new CodeExpression[] {barReference});
						expressions.Add(AddBarExpression);
						
					}
				}
			}

			return expressions;
		}
		
		/// <summary>
		/// Asks for the serializer of Panel, XToolbar's base type; asking for XToolbar itself would
		/// resolve back to this class.
		/// </summary>
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager)
		{
			return (CodeDomSerializer) 
				manager.GetSerializer(typeof(XToolbar).BaseType, 
				typeof(CodeDomSerializer));
		}		
	}
	#endregion
}
