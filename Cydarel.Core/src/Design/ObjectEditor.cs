/*
 * Property-grid editor that edits a value in ObjectEditorForm, shown as a modal dialog.
 */
using System;
using System.Drawing.Design;

using System.Windows.Forms.Design;

using Cydarel.Core.Drawing;
using Cydarel.Core.Drawing.Themes;

namespace Cydarel.Core.Design
{
	public class ObjectEditor : UITypeEditor
	{
		public ObjectEditor()
		{
		}

		/// <summary>
		/// Zeichne einen Eingabebutton
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(
			System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Without an IWindowsFormsEditorService, or when the dialog ends with anything but OK, the
		/// incoming value is returned unchanged; only OK takes ObjectToEdit back, and the form is
		/// disposed once shown.
		/// </summary>
		public override object EditValue(
			System.ComponentModel.ITypeDescriptorContext context,
			System.IServiceProvider provider, 
			object value)
		{
			IWindowsFormsEditorService service = null;
			ObjectEditorForm editorForm = null;

			service = (IWindowsFormsEditorService)provider.GetService(
				typeof(IWindowsFormsEditorService));

			if(service != null)
			{
				editorForm = new ObjectEditorForm();
				editorForm.ObjectToEdit = value;

				if (service.ShowDialog(editorForm) == 
					System.Windows.Forms.DialogResult.OK)
				{
					value = editorForm.ObjectToEdit;
				}
				editorForm.Dispose();
			}
			return value;
		}
	}
}
