using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.HART
{
    partial class FormWaiting
    {

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWaiting));
            this.btnAbort = new ucButton();
            this.lblTitle = new ucLabel();
            this.iAnimationBox1 = new IAnimationBox();
            this.ucPanel1 = new ucPanel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAbort
            // 
            this.btnAbort.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.btnAbort.ForeColor = System.Drawing.Color.White;
            this.btnAbort.LocalizableTextKeyword = "Dalrafen_Apps_HART_Abort";
            this.btnAbort.Location = new System.Drawing.Point(175, 139);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(180, 50);
            this.btnAbort.TabIndex = 41;
            this.btnAbort.Text = "Abort";
            this.btnAbort.Click += new System.EventHandler(this.btnAbort_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblTitle.BackColor = System.Drawing.Color.Black;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Regular);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.LocalizableTextKeyword = "Dalrafen_Apps_HART_Waiting";
            this.lblTitle.Location = new System.Drawing.Point(111, 56);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(362, 50);
            this.lblTitle.TabIndex = 44;
            this.lblTitle.Text = "Waiting";
            this.lblTitle.Transparent = false;
            // 
            // iAnimationBox1
            // 
            this.iAnimationBox1.Font = new System.Drawing.Font("SimSun", 9F);
            this.iAnimationBox1.Location = new System.Drawing.Point(35, 56);
            this.iAnimationBox1.Name = "iAnimationBox1";
            this.iAnimationBox1.Size = new System.Drawing.Size(52, 50);
            this.iAnimationBox1.TabIndex = 4;
            // 
            // ucPanel1
            // 
            this.ucPanel1.Background = ((System.Drawing.Image)(resources.GetObject("ucPanel1.Background")));
            this.ucPanel1.Controls.Add(this.btnAbort);
            this.ucPanel1.Controls.Add(this.lblTitle);
            this.ucPanel1.Controls.Add(this.iAnimationBox1);
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(530, 204);
            // 
            // FormWaiting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(530, 204);
            this.ControlBox = false;
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormWaiting";
            this.Text = "FormWaiting";
            this.Load += new System.EventHandler(this.FormWaiting_Load);
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ucButton btnAbort;
        private ucLabel lblTitle;
        private IAnimationBox iAnimationBox1;
        private ucPanel ucPanel1;
    }
}
