/*
 * A borderless dialog for keying in a number on a numeric pad, checking it against inclusive
 * bounds and writing it to a device property through FormWaiting's writing dialog. The Done button
 * and the pad's enter event both run one handler, and Close cancels. A successful write, or a HART
 * error flagged as a warning, closes the dialog with OK. Other failures are shown, and the pad
 * stays open in its error state for another try.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using BradaTia.Windows.Forms;
using BradaTia.Advantech;


namespace Dalrafen.Apps.HART
{
    /// <summary>
    /// 數值編輯工具。
    /// </summary>
    public class FormEditForNumeric : System.Windows.Forms.Form
    {
        private ucPanel pnlTitle;
        private System.ComponentModel.IContainer components = null;
        private ucButton btnClose;
        private ucButton btnDone;	
        private ucNumericPad ucNumericPad1;
        private ucLabel lblTitle;
        /// <summary>
        /// Target of the write on confirm; when null the handler only validates the value.
        /// </summary>
        private PropertyInfo property;
        
        /// <summary>
        /// Bounds default to the full finite double range, so any finite value passes until Lower
        /// or Upper is set; infinities fail the upper or lower test.
        /// </summary>
        double _lower = double.MinValue;
		double _Upper = double.MaxValue;

        /// <summary>
        /// 初始化程式。
        /// </summary>
        /// <param name="title">標題文字。</param>
        /// <param name="prop">屬性。</param>
        public FormEditForNumeric(string title, PropertyInfo prop) {
            InitializeComponent();
            ucNumericPad1.OnPadEnter += new OnPadEnterEventHandler(ucNumericPad1_OnEnter);

            this.lblTitle.Text = title;
            this.property = prop;
        }

        /// <summary>
        /// 取得或設定檢視值。
        /// </summary>
        public double Value {
            get { return ucNumericPad1.Value; }
            // Writes text rather than a number, so the pad parses it back when Value is read.
            set { this.ucNumericPad1.Text = value.ToString(); }
        }

        /// <summary>
        /// 文字設定。
        /// </summary>
        public string ValueText {
            set {
                this.ucNumericPad1.Text = value;
                // Selects the new text, as the handler also does after every rejected entry.
                this.ucNumericPad1.SetTextSelected();
            }
        }

		/// <summary>
		/// 下限。
		/// </summary>
		public double Lower { 
			get{return _lower;}
			set{_lower = value;}
		}
		
		/// <summary>
		/// 上限。
		/// </summary>
		public double Upper { 
			get{return _Upper;}
			set{_Upper = value;}
		}
		
        #region Windows Form Designer generated code
        /// <summary>
        /// Dispose the resources.
        /// </summary>
        /// <param name="disposing">The flag for deciding dispose or noe.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// 初始化化。
        /// </summary>
        private void InitializeComponent() {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditForNumeric));
        	this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
        	this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
        	this.btnClose = new BradaTia.Windows.Forms.ucButton();
        	this.btnDone = new BradaTia.Windows.Forms.ucButton();
        	this.ucNumericPad1 = new BradaTia.Windows.Forms.ucNumericPad();
        	this.pnlTitle.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// pnlTitle
        	// 
        	this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
        	this.pnlTitle.Controls.Add(this.lblTitle);
        	this.pnlTitle.Controls.Add(this.btnClose);
        	this.pnlTitle.Controls.Add(this.btnDone);
        	this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
        	this.pnlTitle.Location = new System.Drawing.Point(0, 0);
        	this.pnlTitle.Name = "pnlTitle";
        	this.pnlTitle.Size = new System.Drawing.Size(800, 73);
        	this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12.000000F, System.Drawing.FontStyle.Regular);
        	// 
        	// lblTitle
        	// 
        	this.lblTitle.Alignment = System.Drawing.ContentAlignment.TopCenter;
        	this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
        	this.lblTitle.ForeColor = System.Drawing.Color.White;
        	this.lblTitle.LocalizableTextKeyword = "";
        	this.lblTitle.Location = new System.Drawing.Point(200, 6);
        	this.lblTitle.Name = "lblTitle";
        	this.lblTitle.Size = new System.Drawing.Size(400, 60);
        	this.lblTitle.TabIndex = 47;
        	this.lblTitle.Transparent = true;
        	// 
        	// btnClose
        	// 
        	this.btnClose.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnClose.ActiveImage")));
        	this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
        	this.btnClose.Location = new System.Drawing.Point(0, 0);
        	this.btnClose.Name = "btnClose";
        	this.btnClose.Size = new System.Drawing.Size(89, 73);
        	this.btnClose.TabIndex = 41;
        	this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
        	// 
        	// btnDone
        	// 
        	this.btnDone.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnDone.ActiveImage")));
        	this.btnDone.Image = ((System.Drawing.Image)(resources.GetObject("btnDone.Image")));
        	this.btnDone.Location = new System.Drawing.Point(710, 0);
        	this.btnDone.Name = "btnDone";
        	this.btnDone.Size = new System.Drawing.Size(89, 73);
        	this.btnDone.TabIndex = 41;
        	this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
        	// 
        	// ucNumericPad1
        	// 
        	this.ucNumericPad1.BackColor = System.Drawing.Color.Black;
        	this.ucNumericPad1.Font = new System.Drawing.Font("Lucida Sans Unicode", 22F);
        	this.ucNumericPad1.ForeColor = System.Drawing.Color.White;
        	this.ucNumericPad1.Location = new System.Drawing.Point(160, 84);
        	this.ucNumericPad1.Name = "ucNumericPad1";
        	this.ucNumericPad1.Size = new System.Drawing.Size(470, 383);
        	this.ucNumericPad1.TabIndex = 15;
        	this.ucNumericPad1.Text = "0";
        	// 
        	// FormEditForNumeric
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        	this.AutoScroll = true;
        	this.BackColor = System.Drawing.Color.Black;
        	this.ClientSize = new System.Drawing.Size(800, 480);
        	this.ControlBox = false;
        	this.Controls.Add(this.ucNumericPad1);
        	this.Controls.Add(this.pnlTitle);
        	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        	this.MaximizeBox = false;
        	this.MinimizeBox = false;
        	this.Name = "FormEditForNumeric";
        	this.pnlTitle.ResumeLayout(false);
        	this.ResumeLayout(false);
        }

        #endregion

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Assigning DialogResult closes the form when it is shown modally.
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Routes Done through the pad's enter handler so both paths validate and write the
            // same way.
            ucNumericPad1_OnEnter(sender, e);
        }

        private void ucNumericPad1_OnEnter(object sender, EventArgs e) {
            // A NaN value is rejected with a beep and an error mark, like an out-of-range value.
            if (!double.IsNaN(this.ucNumericPad1.Value)) {
                double value = this.ucNumericPad1.Value;	// 欲寫入的值。

                // Both bounds are inclusive: with Lower 0 and Upper 100, 100 is accepted and 100.5
                // is rejected.
                if (value >= this.Lower && value <= this.Upper) {
                    if (this.property != null) {
                        object val = null;


                        // The double is cast to the property's type, dropping any fraction, so 3.9
                        // becomes 3 for UInt32. Types other than these three leave val null.
                        if (property.PropertyType == typeof(Single)){
                            val = (Single)value;
                        }
                        else if (property.PropertyType == typeof(UInt32)){
                            val = (UInt32)value;
                        }
                        else if (property.PropertyType == typeof(Byte)){
                            val = (Byte)value;
                        }

                        System.Windows.Forms.DialogResult result;
                        // Blocks while the write runs and returns how it ended.
                        result = FormWaiting.Entity.ShowWritingDialog(this.property, val);

                        if (result == DialogResult.OK) {
                            this.DialogResult = DialogResult.OK;
                        }
                        else if (result == DialogResult.Abort) {
                            // On Abort the failure is read from FormWaiting.Result; if it holds no
                            // exception, nothing is shown and the dialog stays open.
                            Exception ex = FormWaiting.Result as Exception;
                            if (ex != null) {
                                if (ex is BradaTia.FieldBus.HART.HartException) {
                                    BradaTia.FieldBus.HART.HartException wex = (BradaTia.FieldBus.HART.HartException)ex;
                                    // A warning-level HART error is reported as information and
                                    // still closes with OK, since the write counts as done.
                                    if (wex.Error.IsWarning) {
                                        IMessageBox.Show(uHARTApp.GetHartErrorMessage(wex.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        this.DialogResult = DialogResult.OK;
                                        return;
                                    }
                                    else {
                                        IMessageBox.Show(uHARTApp.GetHartErrorMessage(wex.Error), "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                }
                                else {
                                    IMessageBox.Show(ex.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                // After a reported failure the dialog stays open, with the pad
                                // marked in error and its text selected for re-entry.
                                ucNumericPad1.SetError();
                                ucNumericPad1.SetTextSelected();
                            }
                        }
                    }
                }
                else {
                    ISusi.BeepError();
                    this.ucNumericPad1.SetError();
                    this.ucNumericPad1.SetTextSelected();
                }
            }
            else {
                ISusi.BeepError();
                this.ucNumericPad1.SetError();
                this.ucNumericPad1.SetTextSelected();
            }
        }
        
        
        
    }
}
