/*
 * Edits the object set through ObjectToEdit in a PropertyGrid, which changes the object in place,
 * so Cancel does not undo edits already made. Enter and Esc press OK and Cancel, which end the
 * dialog with their DialogResult.
 */
using System;
using System.Windows.Forms;

namespace Cydarel.Core.Design
{
	/// <summary>
	/// Dialog that edits an object in a PropertyGrid; OK ends it with DialogResult.OK.
	/// </summary>
	public class ObjectEditorForm : Form
	{
		private PropertyGrid grid;
		private Button btnOk;
		private Button btnCancel;

		public object ObjectToEdit
		{
			get
			{
				return this.grid.SelectedObject;
			}
			set
			{
				this.grid.SelectedObject = value;
			}
		}

		public ObjectEditorForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.grid = new PropertyGrid();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.grid.Location = new System.Drawing.Point(8, 8);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(276, 300);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(128, 316);
			this.btnOk.Name = "btnOk";
			this.btnOk.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(209, 316);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = "Abbrechen";
			// 
			// ObjectEditorForm
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(292, 348);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = "ObjectEditorForm";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Objekt bearbeiten";
			this.ResumeLayout(false);
		}
	}
}
