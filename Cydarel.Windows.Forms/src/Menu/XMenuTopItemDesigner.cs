using System;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Cydarel.Windows.Forms.Menu {
	/// <summary>
	/// Zusammenfassung für XMenuTopItemDesigner.
	/// </summary>
	public class XMenuTopItemDesigner : ControlDesigner {

		private DesignerVerbCollection _verbs = null;
		private IDesignerHost _designerHost = null;
		private DesignerVerb _addSubMenu = null;
		private DesignerVerb _removeMenu = null;

		public XMenuTopItemDesigner() {
			
		}

		public override SelectionRules SelectionRules {
			get { 
				return SelectionRules.Visible;	// Remove Border/Sizing Handles
			}
		}
		public override DesignerVerbCollection Verbs {
			get {
				return this._verbs;
			}
		}

		public override void Initialize(IComponent component) {

			base.Initialize (component);

			if (this.Control is XMenuTopItem) {
				
				_verbs = new DesignerVerbCollection();
				
				// Designer Verbs erstellen anhand der gewünschten Methoden
				// Wichtig dabei die Methoden selbst hängen up
				_addSubMenu = new DesignerVerb("Untermenü einfügen", new EventHandler(this.OnItemAdd));
				_removeMenu = new DesignerVerb("Menü entfernen", new EventHandler(this.OnItemRemove));
				
				// Hinzufügen zu der DesignerVerbCollection
				_verbs.Add(_addSubMenu);
				_verbs.Add(_removeMenu);
				
				// Hole dass DesignerControl
				_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;

			}
		}

		/// <summary>
		/// Designer Verb.
		/// </summary>
		/// <param name="sender">Object.</param>
		/// <param name="args">Event Args.</param>
		private void OnItemAdd(object sender, System.EventArgs args) {
		
			string name = null;
			XMenuTopItem parentItem = null;
			XMenuItem newItem = null;

			// Hole das gewünschte MenuItem
			parentItem = Control as XMenuTopItem;	
			if (parentItem != null) {
				
				// Name generieren
				name = this.GenerateName(); 
				
				// Informiert Designer, dass CodeDom erstellt werden soll
				// "Designer.cs" wird nur hier automatisch geschrieben
				newItem = _designerHost.CreateComponent(typeof(XMenuItem), name) as XMenuItem;
				
				// Sollte CreateComponent erfolgreich sein
				if (newItem != null) {

					// Setze Name in Text 
					newItem.Text = name;
					
					// Item der Collection hinzufügen
					this.RaiseComponentChanging(TypeDescriptor.GetProperties(typeof(XMenuItem))["MenuItems"]);
					parentItem.MenuItems.Add(newItem);
					// The descriptor is taken from XMenuItem, even though the parent here is an
					// XMenuTopItem.
					this.RaiseComponentChanged(TypeDescriptor.GetProperties(typeof(XMenuItem))["MenuItems"], null, null);

					// Calls ShowMenu again after the add so the new submenu entry becomes visible
					// right away.
					this.OnMouseEnter();
				} 
			}
		}

		private void OnItemRemove(object sender, System.EventArgs args) {

			XMenuTopItem toDestroy = null;
			XMenuItem parent = null;

			toDestroy = Control as XMenuTopItem;
			if (toDestroy != null) { 
				parent = toDestroy.ParentMenuItem as XMenuItem;
				
				// Sollte es ein sub Menu eines anderen Menu sein dann entferne aus diesem
				if (parent != null) {
					parent.MenuItems.Remove(toDestroy);
					_designerHost.DestroyComponent(toDestroy);
				} else {
					// When there is no parent item, the item is removed through Base's MenuItems
					// collection before it is destroyed.
					toDestroy.Base.MenuItems.Remove(toDestroy);
					_designerHost.DestroyComponent(toDestroy);
				}
				// Opens the menu again after the removal so the remaining entries are still shown.
				this.OnMouseEnter();
			}
		}

		protected override void OnMouseEnter() {
			base.OnMouseEnter ();
			XMenuTopItem topItem = null;

			topItem = Control as XMenuTopItem;
			if (topItem != null) {
				// Hovering over the item in the designer opens its submenu, so the entries can be
				// selected there.
				topItem.ShowMenu();
			}
		}

		protected override void OnMouseLeave() {
			base.OnMouseLeave ();
			XMenuTopItem topItem = null;

			topItem = Control as XMenuTopItem;
			if (topItem != null) {
				// The submenu is closed again when the mouse leaves.
				topItem.HideMenu();
			}
		}

		/// <summary>
		/// Generiert einen Namen anhand der MenuItems durch den gezeichneten 
		/// Abstand von der Linken Seite des Bearbeitungsfensters.
		/// xMenuItem0301
		/// 03 = Abstand von Links x Pixel
		/// 01 = Letztes Element im Menu(0-n)
		/// </summary>
		/// <returns>string name.</returns>
		private string GenerateName() {
			XMenuTopItem menu = null;
			string name = "xMenuItem0";
			int count = 0;

			menu = Control as XMenuTopItem;
			
			if (menu != null) {
				// For example, Left 12 with 3 items gives "xMenuItem123". Without separators the
				// parts can collide between different items, so a name already in use counts on
				// to the next free one.
				count = menu.MenuItems.Count;
				name = "xMenuItem" + menu.Left + count;
				while (_designerHost.Container.Components[name] != null) {
					name = "xMenuItem" + menu.Left + ++count;
				}
			}
			return name;
		}
	}
}
