using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;


namespace Cydarel.Windows.Forms.Menu {
	/// <summary>
	/// Summary description for XMenuItemCodeSerializer.
	/// </summary>
	public class XMenuItemCodeSerializer : CodeDomSerializer {

		public XMenuItemCodeSerializer() {

		}

		/// <summary>
		/// Deserialization is passed unchanged to the base serializer.
		/// </summary>
		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {

			// Hole den Basis Serializer beginnend bei der XMenuItem Klasse
			return GetBaseSerializer(manager).Deserialize(manager, codeObject);
		
		}

		public override object Serialize(IDesignerSerializationManager manager, object value) {
			
			// Hole den Basis Serializer
			// Nun ist es ganz einfach genauso zu verfahren wie bei der XMenu Klasse
			CodeDomSerializer baseSerializer = null;
			// Returns null when no base serializer exists.
			CodeStatementCollection codeStatements = null;
			baseSerializer = GetBaseSerializer(manager);
			
			if (baseSerializer != null) {

				// Code hier normal generieren, dann verändern und zurückgeben
				codeStatements = baseSerializer.Serialize(manager, value) as CodeStatementCollection;
			
				XMenuItem parentItem = null;
				parentItem = value as XMenuItem;

				// Befragt ob der Codestatement auch generiert wurde
				// und ob das Control auch ein XMenuItem ist
				if (codeStatements != null && parentItem != null) {
				
					// Gehe durch die Menu-Collection dieses Controls
					foreach(XMenuItem miItem in parentItem.MenuItems) {

						// Erzeuge anhand der Reference des Hauptkontextes ein Objekt
						CodeThisReferenceExpression codeReference = 
							new CodeThisReferenceExpression();
					
						// Erzeuge einen Field-Namen
						CodeFieldReferenceExpression codeField = 
							new CodeFieldReferenceExpression(codeReference, manager.GetName(parentItem));
						
						CodeFieldReferenceExpression subMenuItem = 
							new CodeFieldReferenceExpression(codeReference, manager.GetName(miItem));

						// Erzeuge anhand des referenzierten Field-Names
						// eine Property-Referenz
						CodePropertyReferenceExpression codePropRef = 
							new CodePropertyReferenceExpression(
							codeField,
							"MenuItems");

						// Stelle einen Methoden-Aufruf zusammen
						CodeMethodInvokeExpression methodInvoker =  
							new CodeMethodInvokeExpression(codePropRef, 
							"Add", subMenuItem);

						// Fügt den Statement dem Collection hinzu
						codeStatements.Add(methodInvoker);
					}
				}
			}

			// Gibt den neuen Code zurück
			return codeStatements;
		}
	
		/// <summary>
		/// Asks for the serializer of the base type, because asking for XMenuItem itself would give
		/// back this class again.
		/// </summary>
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager) {

			// Hole den Serializer der Basiskomponente des gewünschten Types
			// In dem Fall XMenuItem
			return
				(CodeDomSerializer) manager.GetSerializer(typeof (XMenuItem).BaseType, 
				typeof (System.ComponentModel.Design.Serialization.CodeDomSerializer));
		}
	}
}
