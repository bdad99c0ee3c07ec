using System.CodeDom;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;


namespace Cydarel.Windows.Forms.Menu {
	/// <summary>
	/// Summary description for XMenuTopItemCodeSerializer.
	/// </summary>
	public class XMenuTopItemCodeSerializer : CodeDomSerializer {

		public XMenuTopItemCodeSerializer() {

		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {

			// Hole den Basis Serializer beginnend bei der XMenuTopItem Klasse
			return GetBaseSerializer(manager).Deserialize(manager, codeObject);
		
		}

		public override object Serialize(IDesignerSerializationManager manager, object value) {
			
			// Hole den Basis Serializer
			// Nun ist es ganz einfach genauso zu verfahren wie bei der XMenu Klasse
			CodeDomSerializer baseSerializer = null;
			CodeStatementCollection codeStatements = null;
			// Uses the serializer of XMenuTopItem's base type so that this serializer is not
			// picked again, which would recurse.
			baseSerializer = GetBaseSerializer(manager);
			
			if (baseSerializer != null) {

				// Code hier normal generieren, dann verändern und zurückgeben
				codeStatements = baseSerializer.Serialize(manager, value) as CodeStatementCollection;
			
				XMenuTopItem parentItem = null;
				parentItem = value as XMenuTopItem;

				// Befragt ob der Codestatement auch generiert wurde
				// und ob das Control auch ein XMenuTopItem ist
				if (codeStatements != null && parentItem != null) {
				
					// Gehe durch die Menu-Collection dieses Controls
					foreach(XMenuBaseItem miItem in parentItem.MenuItems) {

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
	
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager) {

			// Hole den Serializer der Basiskomponente des gewünschten Types
			// In dem Fall XMenuTopItem
			// Can return null, and Deserialize then dereferences it without a check.
			return
				(CodeDomSerializer) manager.GetSerializer(typeof (XMenuTopItem).BaseType, 
				typeof (System.ComponentModel.Design.Serialization.CodeDomSerializer));
		}
	}
}
