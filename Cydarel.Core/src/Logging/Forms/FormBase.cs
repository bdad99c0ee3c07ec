/*
 * Builds in code a fixed-size, centred dialog whose white panel shows an error number in bold
 * above its message. It keeps the LogConfig it is given so that subclasses can read it through
 * Config. Subclasses fetch texts by key from the "Cydarel.Core.messages" resources with
 * LoadStringFromResource.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Cydarel.Core.Resource;

namespace Cydarel.Core.Logging.Forms
{
    /// <summary>
    /// Basis der Log-Dialoge: zeigt Nummer und Meldung auf weißem Grund.
    /// </summary>
    internal class FormBase : Form
    {
        private Panel pnlBack;
        private Label lblNumber;
        private Label lblMessage;

        private LogConfig _config = null;

        internal LogConfig Config
        {
            get
            {
                return _config;
            }
        }

        internal FormBase(String number, String message, Queue stack, LogConfig config, Exception ex)
        {
            _config = config;

            this.pnlBack = new Panel();
            this.lblNumber = new Label();
            this.lblMessage = new Label();
            // Layout is suspended while the controls are set up. ResumeLayout(false) then skips an
            // immediate layout pass, which happens when the form is shown.
            this.SuspendLayout();

            this.lblNumber.AutoSize = true;
            // The bold font is derived from the form's font at construction, so later changes to
            // the form's Font do not reach this label.
            this.lblNumber.Font = new Font(this.Font, FontStyle.Bold);
            this.lblNumber.Location = new Point(16, 16);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Text = number;

            this.lblMessage.Location = new Point(16, 40);
            this.lblMessage.Name = "lblMessage";
            // The message has a fixed 400 by 48 area, so text that does not fit is clipped, while
            // the number label grows with its text.
            this.lblMessage.Size = new Size(400, 48);
            this.lblMessage.Text = message;

            this.pnlBack.BackColor = Color.White;
            // The panel fills the whole 494 by 128 client area, so both labels sit on white.
            this.pnlBack.Dock = DockStyle.Fill;
            this.pnlBack.Name = "pnlBack";
            this.pnlBack.Controls.Add(this.lblNumber);
            this.pnlBack.Controls.Add(this.lblMessage);

            this.ClientSize = new Size(494, 128);
            this.Controls.Add(this.pnlBack);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Liest einen Text aus den Ressourcen "Cydarel.Core.messages".
        /// </summary>
        protected string LoadStringFromResource(string key)
        {
            ResourceHandler handler = null;
            string text = null;

            // Always loads from Cydarel.Core's own assembly, even when the caller is a subclass in
            // another assembly. Each call builds a new handler and disposes of it after the single
            // lookup, and nothing is cached between calls.
            handler = new ResourceHandler("Cydarel.Core.messages", typeof(FormBase).Assembly);
            text = handler.GetString(key);
            handler.Dispose();
            return text;
        }
    }
}
