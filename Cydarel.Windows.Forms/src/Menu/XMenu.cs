using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;

namespace Cydarel.Windows.Forms.Menu
{
	[DesignerAttribute(typeof(XMenuDesigner))]
	[DesignerSerializerAttribute(typeof(XMenuCodeSerializer),typeof(CodeDomSerializer))]
	[Serializable()]
	public sealed class XMenu : UserControl
	{
		#region Variables Declaration
		private System.ComponentModel.Container components = null;

		XMenuBaseItemCollection _menuItems=null;

		internal bool IsClicked
		{
			get{return _isClicked;}
			set{_isClicked=value;}
		}
		XMenuBaseItem _lastMenuItem=null;
		internal XMenuBaseItem LastMenuItem
		{
			get{return _lastMenuItem;}
			set{_lastMenuItem=value;}
		}
		Form _mainForm=null;
		public Form MainForm
		{
			get{return _mainForm;}
			set
			{
				// Each assignment adds the handlers again without removing earlier ones, so
				// setting the same form twice makes HideAll run twice per event.
				_mainForm=value;
				if (_mainForm!=null)
				{
					// Only controls present on the form at this moment are hooked; controls added
					// later do not close open menus when clicked or focused.
					foreach (Control c in this._mainForm.Controls)
					{
						if (!(c is XMenu))
						{
							c.Click+=new EventHandler(HideAll);
							c.GotFocus+=new EventHandler(HideAll);
						}
					}
					_mainForm.Activated+=new EventHandler(HideAll);
					_mainForm.Click+=new EventHandler(HideAll);
				}
			}
		}
		bool _isClicked=false;
		#endregion //Varaibles Declaration

		#region Constructor & Overrides
		public XMenu()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent()
		{
			// 
			// XMenu
			// 
			this.Name = "XMenu";
			this.Size = new System.Drawing.Size(664, 20);

		}
		protected override void OnCreateControl()
		{
			base.OnCreateControl ();
			Dock=DockStyle.Top;
			// The parent form is only known once the control is created, which is why the form
			// hookup and layout happen here and not in the constructor.
			MainForm=ParentForm;
			UpdateControls();
		}
		#endregion //Constructor & Overrides

		#region Properties & Events for DesignMode
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[BrowsableAttribute(false)]
		public XMenuBaseItemCollection MenuItems
		{
			get
			{
				// The collection is created on first access so that the add and remove handlers
				// are always attached before any item is stored.
				if (_menuItems == null)
				{
					_menuItems = new XMenuBaseItemCollection();
					_menuItems.ItemAdded+=new XMenuBaseItemEventHandler(OnXMenuItemAdded);
					_menuItems.ItemRemoved+=new XMenuBaseItemEventHandler(OnXMenuItemRemoved);
				}
				return _menuItems;
			}
		}
		#endregion //Properties & Events for DesignMode

		#region private Functions
		private void OnXMenuItemAdded(XMenuBaseItem  item)
		{
			this.Controls.Add(item);
			UpdateControls();
		}
		private void OnXMenuItemRemoved(XMenuBaseItem  item)
		{
			this.Controls.Remove(item);
			UpdateControls();
		}
		void UpdateControls()
		{
			int left=5;
			XMenuTopItem beforeMenuItem=null;
			// Each cast to XMenuTopItem throws InvalidCastException if the collection holds any
			// other XMenuBaseItem, so only top items may be added to a menu bar.
			foreach (XMenuTopItem item in MenuItems)
			{
				// The first item starts 5 pixels in; each later item starts at the previous item's
				// right edge, so with widths 40 and 60 the items sit at 5, 45 and 105.
				if (beforeMenuItem!=null) left=beforeMenuItem.Left+beforeMenuItem.Width;
				item.Base=this;
				item.MainForm=this.MainForm;
				item.Location=new Point(left,2);
				// The bar takes the height of the last item plus 4, which leaves 2 pixels above
				// and below an item placed at y=2.
				Height=item.Height+4;
				beforeMenuItem=item;
			}
		}
		/// <summary>
		/// Clears the open, clicked and highlighted state of every top item and forgets the last
		/// active item.
		/// </summary>
		internal void HideAll(object sender,EventArgs e)
		{
			foreach (XMenuTopItem item in MenuItems)
			{
				item.IsClicked=false;
				item.IsHighlight=false;
				item.HideMenu();
			}
			IsClicked=false;
			LastMenuItem=null;
		}
		#endregion
		#region Classes

		#region XMenuBaseItemEventHandler
		internal delegate void XMenuBaseItemEventHandler(XMenuBaseItem  item);
		#endregion

		#region XMenuBaseItemCollection
		/// <summary>
		/// Represents the collection of menu items in an XMenu.
		/// </summary>
		public  class XMenuBaseItemCollection :CollectionBase
		{
			#region New Events
			internal  event XMenuBaseItemEventHandler ItemAdded;
			internal event XMenuBaseItemEventHandler ItemRemoved;
			#endregion

			/// <summary>
			/// Initalizes a new instance of XMenuBaseItemCollection
			/// </summary>
			public XMenuBaseItemCollection()
			{
			}

			/// <summary>
			/// Gets and sets the menu item at a given index in the collection
			/// </summary>
			public XMenuBaseItem this[int index] 
			{
				get
				{ 
					return List[index] as XMenuBaseItem;
				}
				// Replacing an item through the indexer raises no events, so the child controls
				// and layout are left unchanged.
				set
				{
					List[index] = value;
				}
			}

			/// <summary>
			/// Adds a menu item to the collection.
			/// </summary>
			/// <param name='item'>The menu item to add.</param>
			public  int Add( XMenuBaseItem item )
			{
				int retvalue=List.Add(item);
				OnItemAdded(item);
				return retvalue;
			}


			private void OnItemAdded(XMenuBaseItem item)
			{
				if (ItemAdded != null) ItemAdded(item);
			}
			private void OnItemRemoved(XMenuBaseItem item)
			{
				if (ItemRemoved != null) ItemRemoved(item);
			}

			/// <summary>
			/// Removes a menu item from the collection.
			/// </summary>
			/// <param name='item'>The menu item to remove.</param>
			public  void Remove(XMenuBaseItem item)
			{
				// ItemRemoved fires even when the item was not in the collection.
				List.Remove(item);
				OnItemRemoved(item);
			}
			/// <summary>
			/// Determines if a specified menu item is a member of the collection.
			/// </summary>
			/// <param name='item'>The menu item to check.</param>
			public  bool Contains(XMenuBaseItem item)
			{
				return List.Contains(item);
			}
			/// <summary>
			/// Retrieves the index of a menu item in the collection, if it exists.
			/// </summary>
			/// <param name='item'>The menu item to retrieve the index for.</param>
			public  int IndexOf(XMenuBaseItem item)
			{
				return List.IndexOf(item);
			}

			/// <summary>
			/// Inserts a menu item into a specified location in the collection
			/// </summary>
			public void Insert(int index,XMenuBaseItem item)
			{
				List.Insert(index,item);
				OnItemAdded(item);
			}
		}//XMenuBaseItemCollection
		#endregion
		#endregion
	}
}
