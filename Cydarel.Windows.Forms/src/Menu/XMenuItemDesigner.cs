using System;
using System.Collections;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Cydarel.Windows.Forms.Menu {
	/// <summary>
	/// Zusammenfassung für XMenuItemDesigner.
	/// </summary>
	public class XMenuItemDesigner : ControlDesigner {

		private DesignerVerbCollection _verbs = null;
		private IDesignerHost _designerHost = null;
		private DesignerVerb _addSubMenu = null;
		private DesignerVerb _removeMenu = null;

		public XMenuItemDesigner() {
			
		}

		public override SelectionRules SelectionRules {
			get { 
				// Visible shows only the selection frame, with no sizing handles.
				return SelectionRules.Visible;	// Remove Border/Sizing Handles
			}
		}

		public override DesignerVerbCollection Verbs {
			get {
				return this._verbs;
			}
		}

		/// <summary>
		/// Returns the direct children only; their own designers cover deeper levels.
		/// </summary>
		public override ICollection AssociatedComponents {
			get {
				System.Collections.ArrayList associatedComponents = null;
				XMenuItem menuItem = null;
				menuItem = Control as XMenuItem;
				if (menuItem != null) {
					associatedComponents = new System.Collections.ArrayList();
					foreach (XMenuItem childItem in menuItem.MenuItems) {
						associatedComponents.Add(childItem);
					}
					return associatedComponents;
				}
				return base.AssociatedComponents;
			}
		}	

		public override void Initialize(IComponent component) {

			base.Initialize (component);

			if (this.Control is XMenuItem) {
				
				// Verbs stays null for a control that is not an XMenuItem.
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
			XMenuItem parentItem = null;
			XMenuItem newItem = null;

			// Hole das gewünschte MenuItem
			parentItem = Control as XMenuItem;	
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
					// Changing and Changed are raised for the MenuItems property so the designer
					// records the edit for undo and serializes it.
					parentItem.MenuItems.Add(newItem);
					this.RaiseComponentChanged(TypeDescriptor.GetProperties(typeof(XMenuItem))["MenuItems"], null, null);

				}

			}
		}

		private void OnItemRemove(object sender, System.EventArgs args) {

			XMenuItem toDestroy = null;
			XMenuBaseItem parent = null;

			toDestroy = Control as XMenuItem;
			if (toDestroy != null) { 
				parent = toDestroy.ParentMenuItem;
				
				// Sollte es ein sub Menu eines anderen Menu sein dann entferne aus diesem
				if (parent != null) {
					// The item is taken out of its parent's collection before DestroyComponent
					// runs, so a collection never holds a destroyed component.
					parent.MenuItems.Remove(toDestroy);
					_designerHost.DestroyComponent(toDestroy);
				} else {
					// With no parent item, the item is removed from the collection of its Base
					// instead.
					toDestroy.Base.MenuItems.Remove(toDestroy);
					_designerHost.DestroyComponent(toDestroy);
				}
			}
		}

		protected override void OnMouseEnter() {
			base.OnMouseEnter ();
			XMenuItem menuItem = null;
			menuItem = Control as XMenuItem;
			if (menuItem != null) {
				menuItem.Mark();
			}
		}

		protected override void OnMouseLeave() {
			base.OnMouseLeave ();
			// OnMouseEnter is called again right after leaving, before the item is unmarked.
			base.OnMouseEnter();
			XMenuItem menuItem = null;
			menuItem = Control as XMenuItem;
			if (menuItem != null) {
				menuItem.UnMark();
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
			XMenuItem menu = null;
			string name = "xMenuItem0";
			int count = 0;

			menu = Control as XMenuItem;
			
			if (menu != null) {
				// Left and the count are joined as plain numbers with no padding. Left 3 with
				// count 1 gives "xMenuItem31", and Left 31 with count 0 also gives "xMenuItem31";
				// a name already in use counts on to the next free one.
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
