using System;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;

namespace Cydarel.Windows.Forms.Menu {

	/// <summary>
	/// Summary description for XMenuCodeSerializer.
	/// </summary>
	public class XMenuCodeSerializer : CodeDomSerializer {

		public XMenuCodeSerializer() {

		}

		public override object Deserialize(IDesignerSerializationManager manager, object codeObject) {

			// Delegates straight to the serializer of XMenu's base type, so reading generated code
			// gets no menu-specific handling here.
			return GetBaseSerializer(manager).Deserialize(manager, codeObject);
		}

		public override object Serialize(IDesignerSerializationManager manager, object value) {
		
			// Hole den Basis-Serializer von der XMenu-Klasse
			CodeDomSerializer baseSerializer = null;
			// Stays null when no base serializer is found, and null is then what the method
			// returns.
			CodeStatementCollection codeStatements = null;
			// The base type's serializer is used so the control's own properties are written by
			// the standard Windows Forms logic before the menu tree is appended.
			baseSerializer = GetBaseSerializer(manager);
			if (baseSerializer != null) {
		
				// Serialisiere ein CodeStatementCollection
				codeStatements = baseSerializer.Serialize(manager, value) as CodeStatementCollection;

				// Cast den Serialisierten value in den Type der 
				// dazugehörigen Komponente
				XMenu menu = null;
				// A value that is not an XMenu still gets the base statements returned, just
				// without any MenuItems.Add lines.
				menu = value as XMenu;
			
				// Stellen sicher dass das Statements-Collection erzeugt wurde
				// und das Menü-Object != null ist
				if (codeStatements != null && menu != null) {

					// Entfernt die Controls.Add(...); die sonst eine Fehler erzeugen
					codeStatements =  this.RemoveControlAdd(codeStatements);

					// gehe durch jedes darunterliegendes menu
					foreach (XMenuTopItem menuItem in menu.MenuItems) {
										
						// Code Reference erzeugen das im Hauptkontext beginnt
						// da this.xMenu.MenuItems.Add(....) erstellt werden soll
						CodeThisReferenceExpression codeReference = 
							new CodeThisReferenceExpression();
					
						// Feld Referenz, Menü-Object
						CodeFieldReferenceExpression codeField = 
							new CodeFieldReferenceExpression(codeReference, 
							manager.GetName(menu));
						
						// FEld Referenz, Menü-Item, zu diesem Item wird Menü-Item hinzugefügt
						CodeFieldReferenceExpression codeFieldAddTopItem = 
							new CodeFieldReferenceExpression(codeReference, 
							manager.GetName(menuItem));

						// Property Referenz, MenuItems Collection 
						CodePropertyReferenceExpression codePropRef = 
							new CodePropertyReferenceExpression(
							codeField,
							"MenuItems");

						// Methoden Referenz
						CodeMethodInvokeExpression methodInvoker =  
							new CodeMethodInvokeExpression(codePropRef, 
							"Add", codeFieldAddTopItem);

						// Füge den erstellten Code dem Codestatements hinzu
						codeStatements.Add(methodInvoker);
					}
				}
			}
			// Gib den erzeugten Code zurück
			return codeStatements;
		}

		/// <summary>
		/// Asks for the serializer of XMenu's base type rather than XMenu itself, because XMenu's
		/// own registered serializer is this class and would call back into itself.
		/// </summary>
		private CodeDomSerializer GetBaseSerializer(IDesignerSerializationManager manager) {
			// Hole den Serializer der Control-Klasse
			// Nicht den von Menu da dieser diese nicht interpretieren kann
			return
				(CodeDomSerializer) manager.GetSerializer(typeof(XMenu).BaseType, typeof(CodeDomSerializer));
		}

        /// <summary>
        /// Drops every expression statement that calls a method on a property named "Controls", for
        /// example this.xMenu.Controls.Add(...). Any other statement is kept.
        /// </summary>
        private CodeStatementCollection RemoveControlAdd( CodeStatementCollection codeStatements ) {
	

			// Enumurations durch die CodeStatementCollection
			// Wird benötigt um im Content diese zu manipulieren
            System.Collections.IEnumerator enumerator = codeStatements.GetEnumerator();
            
			CodeExpressionStatement exprStmt = null;
            // Matches are collected first and removed afterwards, because removing from the
            // collection while its enumerator is still running would invalidate the enumerator.
            System.Collections.ArrayList stmToDelete = new System.Collections.ArrayList();
            
            while (enumerator.MoveNext()) {
                exprStmt = enumerator.Current as CodeExpressionStatement;
                
                // Wenn etwas gecastet werden kann und die Expression Type vom Code 
                // eine Methode aufruft
                if (exprStmt != null && exprStmt.Expression is CodeMethodInvokeExpression) {
                    
                    // Sollte der Cast erfolgreich sein, so wird überprüft
                    // ob eine Methode aufgerufen wird die eine Expression ist
                    CodeMethodInvokeExpression methodInfvoke = exprStmt.Expression as CodeMethodInvokeExpression;
                    
                    // Wenn das man zum dem gewünschten meint 
                    if (methodInfvoke != null) {
                        
                        // Zieht hier noch mehr die Schlinge zu
                        // Um sicherzugehen(Man ist in ein peinlich 
                        // genauer  Programmierung)
                        CodePropertyReferenceExpression codePropRef = 
                            methodInfvoke.Method.TargetObject as CodePropertyReferenceExpression;
                        
                        // Stellt sicher dass eigentlich alles in Ordnung ist
                        // also kein null Object hier aufgerufen wird
                        // andernfalls schmiert es ab
                        if (codePropRef != null && codePropRef.PropertyName.Equals("Controls")) {
                            
                            // Füge es den zu löschenden hinzu
                            stmToDelete.Add(exprStmt);
                    
                            // Debug Nachricht
                            Console.WriteLine(exprStmt.ToString());
                        }
                    }
                }
            }
            
			// Lauft durch die ArrayListe mit den gefundenen Code-Statements
            // Sofern keine gefunden werden wird nichts gemacht da auch 
            // keine Schleife durchlaufen wird. 
			foreach (CodeExpressionStatement toDelete in stmToDelete) {
                // Returns the same collection instance it was given, now changed in place; an
                // empty match list leaves it untouched.
                codeStatements.Remove(toDelete);
            }

            return codeStatements;
		}
	}
}
