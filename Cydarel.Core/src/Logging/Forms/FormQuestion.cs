/*
 * Shows a yes/no question dialog on top of FormBase, which receives the number, message, queue,
 * config and exception. The constructor builds the controls, loads the localized link texts and
 * then right-aligns the No and Yes links by their resulting widths. Clicking Yes or No sets
 * DialogResult and closes the form, so ShowDialog returns the chosen answer.
 */
namespace Cydarel.Core.Logging.Forms
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Runtime;

	/// <summary>
	/// Question dialog that returns DialogResult.Yes or DialogResult.No; link labels stand in for
	/// buttons.
	/// </summary>
	internal class FormQuestion : Cydarel.Core.Logging.Forms.FormBase
	{
		private System.Windows.Forms.LinkLabel lnkHelp;
		private System.Windows.Forms.LinkLabel lnkYes;
		private System.Windows.Forms.PictureBox pic;
		private System.Windows.Forms.LinkLabel lnkNo;
		private System.ComponentModel.IContainer components = null;

		internal FormQuestion(string number, string message, Queue stack, LogConfig config, Exception ex ) : base(number, message, stack, config, ex)
		{
			//
			// Erforderlich für Windows Form-Designer-Unterstützung
			//
			this.InitializeComponent();

			// Title combines application name and question title, e.g. "Application -
			// Applicationquestion" with default settings.
			this.Text = Config.ApplicationName + " - " + Config.QuestionTitle;

			//Ressourcen laden
			this.lnkYes.Text = LoadStringFromResource("UI 10005");
			// Texts are replaced before alignment so the positions below use the localized label
			// widths.
			this.lnkNo.Text = LoadStringFromResource("UI 10006");
			this.lnkHelp.Text = LoadStringFromResource("UI 10004");
			
			//Rechts ausrichten
			
			lnkNo.Location = new Point(this.Width - (lnkNo.Width+14), lnkNo.Top);
			// Offsets are taken from the outer form Width, so No ends 14 px and Yes ends 48 px
			// before that edge; with Width 500, a 28 px No link lands at x 458 and a 16 px Yes
			// link at x 436.
			lnkYes.Location = new Point(this.Width - (lnkYes.Width+48), lnkYes.Top);
		}
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The container is only disposed when it was created, because the field starts as
				// null.
				if(components != null)
				{
					components.Dispose();
				}
			}
			// Base disposal runs after the container, whether or not disposing is true.
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormQuestion));
			this.lnkHelp = new System.Windows.Forms.LinkLabel();
			this.lnkYes = new System.Windows.Forms.LinkLabel();
			this.lnkNo = new System.Windows.Forms.LinkLabel();
			this.pic = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// lnkHelp
			// 
			this.lnkHelp.ActiveLinkColor = System.Drawing.Color.RoyalBlue;
			this.lnkHelp.AutoSize = true;
			this.lnkHelp.BackColor = System.Drawing.Color.White;
			this.lnkHelp.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.lnkHelp.LinkColor = System.Drawing.Color.RoyalBlue;
			this.lnkHelp.Location = new System.Drawing.Point(16, 96);
			this.lnkHelp.Name = "lnkHelp";
			this.lnkHelp.Size = new System.Drawing.Size(0, 16);
			this.lnkHelp.TabIndex = 17;
			this.lnkHelp.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
			// 
			// lnkYes
			// 
			this.lnkYes.ActiveLinkColor = System.Drawing.Color.RoyalBlue;
			this.lnkYes.AutoSize = true;
			this.lnkYes.BackColor = System.Drawing.Color.White;
			this.lnkYes.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.lnkYes.LinkColor = System.Drawing.Color.RoyalBlue;
			this.lnkYes.Location = new System.Drawing.Point(432, 96);
			this.lnkYes.Name = "lnkYes";
			this.lnkYes.Size = new System.Drawing.Size(16, 16);
			this.lnkYes.TabIndex = 18;
			this.lnkYes.TabStop = true;
			this.lnkYes.Text = "Ja";
			this.lnkYes.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
			this.lnkYes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkYes_LinkClicked);
			// 
			// lnkNo
			// 
			this.lnkNo.ActiveLinkColor = System.Drawing.Color.RoyalBlue;
			this.lnkNo.AutoSize = true;
			this.lnkNo.BackColor = System.Drawing.Color.White;
			this.lnkNo.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.lnkNo.LinkColor = System.Drawing.Color.RoyalBlue;
			this.lnkNo.Location = new System.Drawing.Point(456, 96);
			this.lnkNo.Name = "lnkNo";
			this.lnkNo.Size = new System.Drawing.Size(28, 16);
			this.lnkNo.TabIndex = 21;
			this.lnkNo.TabStop = true;
			this.lnkNo.Text = "Nein";
			this.lnkNo.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
			this.lnkNo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkNo_LinkClicked);
			// 
			// pic
			// 
			this.pic.BackColor = System.Drawing.Color.White;
			this.pic.Image = ((System.Drawing.Image)(resources.GetObject("pic.Image")));
			this.pic.Location = new System.Drawing.Point(432, 16);
			this.pic.Name = "pic";
			this.pic.Size = new System.Drawing.Size(56, 56);
			this.pic.TabIndex = 29;
			this.pic.TabStop = false;
			// 
			// FormQuestion
			// 
			this.AcceptButton = this.lnkYes;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.lnkNo;
			this.ClientSize = new System.Drawing.Size(494, 128);
			this.Controls.Add(this.pic);
			this.Controls.Add(this.lnkNo);
			this.Controls.Add(this.lnkYes);
			this.Controls.Add(this.lnkHelp);
			this.Name = "FormQuestion";
			this.Controls.SetChildIndex(this.lnkHelp, 0);
			this.Controls.SetChildIndex(this.lnkYes, 0);
			this.Controls.SetChildIndex(this.lnkNo, 0);
			this.Controls.SetChildIndex(this.pic, 0);
			this.ResumeLayout(false);

		}
		#endregion

		private void lnkYes_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Setting DialogResult before Close makes ShowDialog return this answer.
			this.DialogResult = DialogResult.Yes;
			this.Close();
		}

		private void lnkNo_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The No link is also the CancelButton, so Escape takes this path as well.
			this.DialogResult = DialogResult.No;
			this.Close();
		}

	}
}
