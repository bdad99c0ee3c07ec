/*
 * Shows an error dialog built on FormBase, which receives the message number, text, stack queue,
 * config and exception. The constructor first creates the designer controls, then sets the title
 * from the config and the link texts from resource keys, and then moves the OK link to the right
 * edge. Clicking OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cydarel.Core.Logging.Forms
{
    internal class FormError : FormBase
    {
        private LinkLabel lnkOk;
        private LinkLabel lnkSearchSolution;
        private PictureBox pic;
        private LinkLabel lnkSend;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal FormError(String number, String message, Queue stack, LogConfig config, Exception ex)
            : base(number, message, stack, config, ex)
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            this.Text = Config.ApplicationName + " - " + Config.ErrorTitle;
            lnkOk.Text = LoadStringFromResource("UI 10001");
            lnkSearchSolution.Text = LoadStringFromResource("UI 10003");
            // The texts are set before the OK link is moved, because AutoSize resizes it to its
            // new text and its left edge becomes Width - (lnkOk.Width + 14). For example, a
            // 500-pixel-wide form and a 21-pixel link give x = 465.
            lnkSend.Text = LoadStringFromResource("UI 10002");

            // OKボタンを右にあわせる
            lnkOk.Location = new Point(this.Width - (lnkOk.Width + 14), lnkOk.Top);
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード 
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormError));
            this.lnkSearchSolution = new System.Windows.Forms.LinkLabel();
            this.lnkOk = new System.Windows.Forms.LinkLabel();
            this.lnkSend = new System.Windows.Forms.LinkLabel();
            this.pic = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // lnkSearchSolution
            // 
            this.lnkSearchSolution.ActiveLinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkSearchSolution.AutoSize = true;
            this.lnkSearchSolution.BackColor = System.Drawing.Color.White;
            this.lnkSearchSolution.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkSearchSolution.LinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkSearchSolution.Location = new System.Drawing.Point(16, 96);
            this.lnkSearchSolution.Name = "lnkSearchSolution";
            this.lnkSearchSolution.Size = new System.Drawing.Size(0, 16);
            this.lnkSearchSolution.TabIndex = 17;
            this.lnkSearchSolution.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            // 
            // lnkOk
            // 
            this.lnkOk.ActiveLinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lnkOk.AutoSize = true;
            this.lnkOk.BackColor = System.Drawing.Color.White;
            this.lnkOk.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkOk.LinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkOk.Location = new System.Drawing.Point(461, 96);
            this.lnkOk.Name = "lnkOk";
            this.lnkOk.Size = new System.Drawing.Size(21, 16);
            this.lnkOk.TabIndex = 18;
            this.lnkOk.TabStop = true;
            this.lnkOk.Text = "OK";
            this.lnkOk.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkOk.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkOk_LinkClicked);
            // 
            // lnkSend
            // 
            this.lnkSend.ActiveLinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkSend.AutoSize = true;
            this.lnkSend.BackColor = System.Drawing.Color.White;
            this.lnkSend.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkSend.LinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkSend.Location = new System.Drawing.Point(112, 96);
            this.lnkSend.Name = "lnkSend";
            this.lnkSend.Size = new System.Drawing.Size(0, 16);
            this.lnkSend.TabIndex = 19;
            this.lnkSend.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            // 
            // pic
            // 
            this.pic.BackColor = System.Drawing.Color.White;
            this.pic.Image = ((System.Drawing.Image)(resources.GetObject("pic.Image")));
            this.pic.Location = new System.Drawing.Point(432, 16);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(56, 56);
            this.pic.TabIndex = 28;
            this.pic.TabStop = false;
            // 
            // FormError
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(494, 128);
            this.Controls.Add(this.pic);
            this.Controls.Add(this.lnkSend);
            this.Controls.Add(this.lnkSearchSolution);
            this.Controls.Add(this.lnkOk);
            this.Name = "FormError";
            this.Controls.SetChildIndex(this.lnkOk, 0);
            this.Controls.SetChildIndex(this.lnkSearchSolution, 0);
            this.Controls.SetChildIndex(this.lnkSend, 0);
            this.Controls.SetChildIndex(this.pic, 0);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// ok
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lnkOk_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // DialogResult is set before Close so that a caller of ShowDialog receives OK.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
