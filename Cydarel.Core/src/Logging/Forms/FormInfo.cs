/*
 * Shows an information dialog built on FormBase from the message number, text, stack queue, config
 * and exception. After the designer controls are created, the title is taken from the config's
 * application name and info title, and the OK and help links get texts from resource keys. The OK
 * link is then moved to the right edge, and clicking it closes the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cydarel.Core.Logging.Forms
{
    /// <summary>
    /// 情報表示フォーム
    /// </summary>
    internal class FormInfo : FormBase
    {
        private PictureBox picError;
        private LinkLabel lnkOk;
        private LinkLabel lnkHelp;
        private PictureBox pic;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal FormInfo(String number, String message, Queue stack, LogConfig config, Exception ex)
            : base(number, message, stack, config, ex)
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            this.Text = Config.ApplicationName + " - " + Config.InfoTitle;
            lnkOk.Text = LoadStringFromResource("UI 10001");
            // The texts are set before the OK link is moved, because the AutoSize link's width
            // after the text change gives its new left edge, Width - (lnkOk.Width + 14), 14 pixels
            // in from the right.
            lnkHelp.Text = LoadStringFromResource("UI 10004");

            // OKボタンを右にあわせる
            lnkOk.Location = new Point(this.Width - (lnkOk.Width + 14), lnkOk.Top);
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose, not from a
            // finalizer, and the base class always runs afterwards.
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormInfo));
            this.picError = new System.Windows.Forms.PictureBox();
            this.lnkHelp = new System.Windows.Forms.LinkLabel();
            this.lnkOk = new System.Windows.Forms.LinkLabel();
            this.pic = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picError
            // 
            this.picError.BackColor = System.Drawing.Color.White;
            this.picError.Image = ((System.Drawing.Image)(resources.GetObject("picError.Image")));
            this.picError.Location = new System.Drawing.Point(432, 16);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(56, 56);
            this.picError.TabIndex = 1;
            this.picError.TabStop = false;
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
            // lnkOk
            // 
            this.lnkOk.ActiveLinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkOk.AutoSize = true;
            this.lnkOk.BackColor = System.Drawing.Color.White;
            this.lnkOk.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.lnkOk.LinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkOk.Location = new System.Drawing.Point(461, 96);
            this.lnkOk.Name = "lnkOk";
            this.lnkOk.Size = new System.Drawing.Size(0, 16);
            this.lnkOk.TabIndex = 18;
            this.lnkOk.VisitedLinkColor = System.Drawing.Color.RoyalBlue;
            this.lnkOk.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkOk_LinkClicked);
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
            // FormInfo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(494, 128);
            this.Controls.Add(this.pic);
            this.Controls.Add(this.lnkOk);
            this.Controls.Add(this.lnkHelp);
            this.Controls.Add(this.picError);
            this.Name = "FormInfo";
            this.Controls.SetChildIndex(this.picError, 0);
            this.Controls.SetChildIndex(this.lnkHelp, 0);
            this.Controls.SetChildIndex(this.lnkOk, 0);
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
