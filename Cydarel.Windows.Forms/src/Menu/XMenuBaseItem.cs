using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cydarel.Windows.Forms.Menu
{
	/// <summary>
	/// Base of the bar entries (XMenuTopItem) and the drop-down entries (XMenuItem): holds the
	/// entry's list and opens and closes it.
	/// </summary>
	public abstract class XMenuBaseItem : UserControl, IXMenuItem
	{
		#region Variables Declaration
		private XMenu.XMenuBaseItemCollection _menuItems = null;
		private XMenuBaseItem _parentMenuItem = null;
		private XMenu _base = null;
		private Form _mainForm = null;
		private bool _isParent = false;
		private bool _isClicked = false;
		private bool _isHighlight = false;
		private int _shadowWidth = 4;
		#endregion //Variables Declaration

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[BrowsableAttribute(false)]
		public XMenu.XMenuBaseItemCollection MenuItems
		{
			get
			{
				if (_menuItems == null)
				{
					_menuItems = new XMenu.XMenuBaseItemCollection();
					_menuItems.ItemAdded += new XMenu.XMenuBaseItemEventHandler(OnXMenuItemAdded);
				}
				return _menuItems;
			}
		}

		/// <summary>
		/// The entry whose list holds this one; null on bar entries.
		/// </summary>
		internal XMenuBaseItem ParentMenuItem
		{
			get{return _parentMenuItem;}
			set{_parentMenuItem=value;}
		}

		/// <summary>
		/// The menu bar; handed on to the entries of the list.
		/// </summary>
		internal XMenu Base
		{
			get{return _base;}
			set
			{
				_base=value;
				foreach (XMenuBaseItem item in MenuItems)
				{
					item.Base=value;
				}
			}
		}

		/// <summary>
		/// The form the lists are shown on; handed on to the entries of the list.
		/// </summary>
		internal Form MainForm
		{
			get{return _mainForm;}
			set
			{
				_mainForm=value;
				foreach (XMenuBaseItem item in MenuItems)
				{
					item.MainForm=value;
				}
			}
		}

		/// <summary>
		/// True on bar entries: the list drops down below the entry instead of opening to its right.
		/// </summary>
		internal bool IsParent
		{
			get{return _isParent;}
			set{_isParent=value;}
		}

		internal bool IsClicked
		{
			get{return _isClicked;}
			set{_isClicked=value; Invalidate();}
		}

		internal bool IsHighlight
		{
			get{return _isHighlight;}
			set{_isHighlight=value; Invalidate();}
		}

		protected int ShadowWidth
		{
			get{return _shadowWidth;}
		}

		protected Font MenuFont
		{
			get{return SystemInformation.MenuFont;}
		}

		/// <summary>
		/// First entry of its parent's list.
		/// </summary>
		protected bool IsTopItem
		{
			get{return ParentMenuItem!=null && ParentMenuItem.MenuItems.IndexOf(this)==0;}
		}

		/// <summary>
		/// Last entry of its parent's list.
		/// </summary>
		protected bool IsBottomItem
		{
			get{return ParentMenuItem!=null && ParentMenuItem.MenuItems.IndexOf(this)==ParentMenuItem.MenuItems.Count-1;}
		}
		#endregion //Properties

		#region Functions
		protected SizeF CalcTextSize(Graphics graph, string text, Font font)
		{
			return graph.MeasureString(text, font);
		}

		/// <summary>
		/// Shows the list on MainForm as a column: below a bar entry from its left edge, or to the
		/// right of a drop-down entry.
		/// </summary>
		public void ShowMenu()
		{
			Point location = Location;

			if (MainForm == null)
			{
				return;
			}
			for (Control c = Parent; c != null && c != MainForm; c = c.Parent)
			{
				location.Offset(c.Location);
			}
			if (IsParent)
			{
				location.Y += Height;
			}
			else
			{
				location.X += Width;
			}
			foreach (XMenuBaseItem item in MenuItems)
			{
				if (item.Parent != MainForm)
				{
					MainForm.Controls.Add(item);
				}
				item.Location = location;
				item.Visible = true;
				item.BringToFront();
				location.Y += item.Height;
			}
		}

		/// <summary>
		/// Hides the list and the lists of its entries.
		/// </summary>
		public void HideMenu()
		{
			foreach (XMenuBaseItem item in MenuItems)
			{
				item.HideMenu();
				item.IsHighlight = false;
				item.Visible = false;
			}
		}

		private void OnXMenuItemAdded(XMenuBaseItem item)
		{
			item.ParentMenuItem = this;
			item.Base = Base;
			item.MainForm = MainForm;
		}
		#endregion //Functions

		#region Mouse
		protected override void OnClick(EventArgs e)
		{
			XMenuItem entry = this as XMenuItem;

			if (ParentMenuItem == null)
			{
				// A bar entry opens its list, or closes the open lists.
				if (Base != null && !Base.IsClicked)
				{
					IsHighlight = false;
					IsClicked = true;
					Base.IsClicked = true;
					Base.LastMenuItem = this;
					ShowMenu();
				}
				else if (Base != null)
				{
					Base.HideAll(this, e);
					IsHighlight = true;
				}
			}
			else if (MenuItems.Count == 0 && (entry == null || !entry.IsSeperator))
			{
				base.OnClick(e);
				if (Base != null)
				{
					Base.HideAll(this, e);
				}
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);

			if (ParentMenuItem == null)
			{
				// While the bar is open, entering another bar entry switches to its list.
				if (Base != null && Base.IsClicked)
				{
					if (Base.LastMenuItem != this)
					{
						if (Base.LastMenuItem != null)
						{
							Base.LastMenuItem.IsClicked = false;
							Base.LastMenuItem.HideMenu();
						}
						IsClicked = true;
						Base.LastMenuItem = this;
						ShowMenu();
					}
				}
				else
				{
					IsHighlight = true;
				}
			}
			else
			{
				// Opens this entry's list and closes those of its siblings.
				foreach (XMenuBaseItem item in ParentMenuItem.MenuItems)
				{
					if (item != this)
					{
						item.HideMenu();
					}
				}
				IsHighlight = true;
				ShowMenu();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			IsHighlight = false;
		}
		#endregion //Mouse
	}
}
