using System;
using System.Collections;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel;


namespace Cydarel.Windows.Forms.Menu {
	/// <summary>
	/// Zusammenfassung für XMenuDesigner.
	/// </summary>
	public class XMenuDesigner : ControlDesigner {

		/// <summary>
		/// Stays null unless the designed control is an XMenu, so Verbs returns null in that case.
		/// </summary>
		private DesignerVerbCollection _verbs = null;
		private IDesignerHost _designerHost = null;

		public XMenuDesigner() {
			
		}

		public override SelectionRules SelectionRules {
			get { 
				// None hides all sizing handles and moving, so the menu bar cannot be resized or
				// dragged in the designer.
				return SelectionRules.None;	// Remove Border/Sizing Handles
			}
		}

		public override void Initialize(IComponent component) {

			base.Initialize (component);

			if (this.Control is XMenu) {
				
				_verbs = new DesignerVerbCollection();
				Verbs.Add(new DesignerVerb("Menu einfügen", new EventHandler(this.OnItemAdd)));
				// The host may be missing; OnItemAdd then does nothing.
				_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			}
		}

		public override DesignerVerbCollection Verbs {
			get {
				return this._verbs;
			}
		}

		/// <summary>
		/// Lists the top items as associated components so copying or deleting the menu in the
		/// designer carries its top items along.
		/// </summary>
		public override ICollection AssociatedComponents {
			get {
				System.Collections.ArrayList associatedComponents = null;
				XMenu menu = null;
				menu = Control as XMenu;
				if (menu != null) {
					associatedComponents = new System.Collections.ArrayList();
					foreach (XMenuTopItem menuItem in menu.MenuItems) {
						associatedComponents.Add(menuItem);
					}
					return associatedComponents;
				}
				return base.AssociatedComponents;
			}
		}	

		private void OnItemAdd(object sender, System.EventArgs args) {
			XMenuTopItem myControl = null;
			XMenu myMenu = null;
			string name = null;

			// Definiert einen MenuControl der in das Fenster gezogen wird
			if (this._designerHost != null) {
				
				// Hole das Control
				myMenu = Control as XMenu;
				
				// Controlnamen generieren
				name = this.GenerateName();
				
				// "Designer.cs" wird nur hier automatisch geschrieben
				myControl = _designerHost.CreateComponent(typeof(XMenuTopItem), name) as XMenuTopItem;

				if (myControl != null) {
					myControl.Text = name;

					// Sollte eine XMenu im Collectioneditor geöffnet
					// worden sein und man drückt die Menu Add taste
					// so wird zum XMenu das neue XMenuTopItem hinzugefügt
					if (myMenu != null) {
						// Changing and Changed around the Add let the designer record the edit for
						// undo and mark the form dirty so the serializer writes it out.
						this.RaiseComponentChanging(TypeDescriptor.GetProperties(typeof(XMenu))["MenuItems"]);
						myMenu.MenuItems.Add(myControl);
						this.RaiseComponentChanged(TypeDescriptor.GetProperties(typeof(XMenu))["MenuItems"], null, null);
					}
				}
			}
		}

		private string GenerateName() {
			XMenu menu = null;
			string name = "xMenuTopItem0";
			int count = 0;

			menu = Control as XMenu;
			
			if (menu != null) {
				// The name is based on the current count, for example "xMenuTopItem2" with two
				// items. A name still in use, after a removal or on a second menu, counts on to
				// the next free one.
				count = menu.MenuItems.Count;
				name = "xMenuTopItem" + count;
				while (_designerHost.Container.Components[name] != null) {
					name = "xMenuTopItem" + ++count;
				}
			}
			return name;
		}
	}
}
