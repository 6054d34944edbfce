/*
 * Shows a full-screen dialog that edits the children of a structure parameter one by one and
 * writes them back together. On Load, each non-null child is cloned into childParams and gets a
 * row with a name label, a value button and a unit label, and the button's Tag holds the clone.
 * Value buttons change only these clones; the original children supply just each row's starting
 * texts. Done packs the clones into one byte buffer and passes it, with the structure, to
 * FormWaiting's writing dialog, whose result decides whether the form closes. Close cancels
 * without writing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Collections.Generic;
using BradaTia.Windows.Forms;

using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace Dalrafen.Apps.Profibus
{
    public partial class FormEditForStructor : System.Windows.Forms.Form
    {
        private BradaTia.Windows.Forms.ucPanel pnlTitle;
        private BradaTia.Windows.Forms.ucButton btnClose;
        private BradaTia.Windows.Forms.ucLabel lblTitle;
        private BradaTia.Windows.Forms.ucButton btnDone;


        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set once in the constructor; Load and Done both return at once when it is null.
        /// </summary>
        private BradaTia.FieldBus.Profibus.Devices.Params.StructParam structParam = null;

        /// <summary>
        /// Clones of the non-null children in structure order, filled by Load; Done serialises them
        /// in this order, so the byte layout follows it.
        /// </summary>
        private List<BradaTia.FieldBus.Profibus.Devices.Params.Param> childParams = new List<BradaTia.FieldBus.Profibus.Devices.Params.Param>();

        public FormEditForStructor(string title, BradaTia.FieldBus.Profibus.Devices.Params.StructParam param)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            lblTitle.Text = title;
            structParam = param;

            childParams.Clear();
        }
        /// <summary>
        /// Reads and writes the title panel's text, not lblTitle, which the constructor fills.
        /// </summary>
        public string Title
        {
            get { return pnlTitle.Text; }
            set { pnlTitle.Text = value; }
        }
        private void FormEditForStructor_Load(object sender, EventArgs e)
        {
            if (null == structParam) return;
            // Counts null children too, so the spacing is sized for rows that Load later skips.
            int itemcount = structParam.Value.Count;

            // h is the fixed row height; i becomes the gap between rows.
            int h = 50;
            int dh = 50;
            int i = dh;
            // Shrinks the gap from 50 in steps of 5, then 3, then 1, and stops at the first gap
            // where all rows plus gaps fit under the title panel. The test runs after each step,
            // so the largest gap used is 45, and if nothing fits the loop ends at 0. Example: a
            // 480-high client and a 73-high panel leave 407; with 5 items, gaps of 45, 40 and 35
            // need 475, 450 and 425, and 30 needs 400, so i ends at 30.
            while (i > 0)
            {
                if (i > 20)
                    i -= 5;
                else if (i > 5)
                    i -= 3;
                else
                    i--;

                if (ClientRectangle.Height - pnlTitle.Location.Y - pnlTitle.Height - h * itemcount - i * itemcount > 0) break;
            }
            // Centres the rows in the leftover height; in the example (407-400)/2 = 3, so rows
            // start at y 76. When rows overflow, Max keeps them just under the panel and the
            // form's AutoScroll lets the user reach the rest.
            int sy = pnlTitle.Location.Y + pnlTitle.Height
                + Math.Max(0, (ClientRectangle.Height - pnlTitle.Location.Y - pnlTitle.Height - h * itemcount - i * itemcount) / 2);

            int curY = sy;
            // Layout stays suspended while the rows' controls are parented, and at the end it
            // resumes without forcing an immediate layout pass.
            SuspendLayout();
            foreach (BradaTia.FieldBus.Profibus.Devices.Params.Param param in structParam.Value)
            {
                // Null children get no row and no clone, and curY does not advance for them.
                if (null != param)
                {
                    // Edits go to the clone, so the structure is not written until Done; the row's
                    // label, value text and unit still come from the original child.
                    BradaTia.FieldBus.Profibus.Devices.Params.Param clone = param.Clone();
                    childParams.Add(clone);

                    BradaTia.Windows.Forms.ucLabel lblName = new BradaTia.Windows.Forms.ucLabel();
                    lblName.Alignment = ContentAlignment.TopRight;
                    lblName.BackColor = System.Drawing.Color.Black;
                    lblName.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F);
                    lblName.ForeColor = System.Drawing.Color.DimGray;
                    lblName.LocalizableTextKeyword = uProfibusApp.GetProfibusDDLabel(param.Label);
                    lblName.Location = new System.Drawing.Point(30, curY);
                    lblName.Size = new System.Drawing.Size(200, h);
                    lblName.Text = param.Label;
                    lblName.Parent = this;

                    BradaTia.Windows.Forms.ucButton btnValue = new BradaTia.Windows.Forms.ucButton();
                    btnValue.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F);
                    btnValue.ForeColor = System.Drawing.Color.White;
                    btnValue.Location = new System.Drawing.Point(250, curY);
                    btnValue.Size = new System.Drawing.Size(230, h);
                    btnValue.Text = param.ToString();
                    btnValue.Click += new EventHandler(btnValue_Click);
                    // btnValue_Click finds the clone to edit through this Tag.
                    btnValue.Tag = clone;
                    btnValue.Parent = this;

                    BradaTia.Windows.Forms.ucLabel lblUnit = new BradaTia.Windows.Forms.ucLabel();
                    lblUnit.Alignment = ContentAlignment.TopLeft;
                    lblUnit.BackColor = System.Drawing.Color.Black;
                    lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F);
                    lblUnit.ForeColor = System.Drawing.Color.DimGray;
                    lblUnit.Location = new System.Drawing.Point(505, curY);
                    lblUnit.Size = new System.Drawing.Size(160, h);
                    // Without a unit parameter the unit label stays empty.
                    if (null != param.UnitParam)
                    {
                        lblUnit.LocalizableTextKeyword = uProfibusApp.GetProfibusDDLabel(param.UnitParam.ToString());
                        lblUnit.Text = param.UnitParam.ToString();
                    }
                    lblUnit.Parent = this;

                    // The next row starts one row height plus the chosen gap lower.
                    curY += i + h;
                }
            }

            ResumeLayout(false);
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // Closes without writing; the edited clones are simply dropped.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Edits the field's clone in the button's Tag, with no bus write: a number in the numeric
        /// box within the field's limits, any other field as text in the keypad. Done writes the
        /// whole structure.
        /// </summary>
        private void btnValue_Click(object sender, EventArgs e)
        {
            BradaTia.Windows.Forms.ucButton btnValue = sender as BradaTia.Windows.Forms.ucButton;
            Param clone = btnValue == null ? null : btnValue.Tag as Param;
            if (clone == null) return;

            object value = null;
            switch (clone.GetParamTypeCode())
            {
                case ParamTypeCode.Int8:
                case ParamTypeCode.Int16:
                case ParamTypeCode.Int32:
                case ParamTypeCode.UInt8:
                case ParamTypeCode.UInt16:
                case ParamTypeCode.UInt32:
                case ParamTypeCode.Float:
                    using (INumericBox box = new INumericBox())
                    {
                        box.Title = btnValue.Text;
                        try
                        {
                            // If converting a limit throws, the catch skips the rest, so the box
                            // keeps its own default for that limit and any limit after it.
                            box.Lower = Convert.ToDouble(clone.MinValue);
                            box.Upper = Convert.ToDouble(clone.MaxValue);
                        }
                        catch
                        {
                        }
                        if (box.ShowDialog() == DialogResult.OK)
                            value = box.Value;
                    }
                    break;

                default:
                    using (IKeypadBox box = new IKeypadBox())
                    {
                        // Trailing whitespace of the current text is dropped before editing, and
                        // input is capped at the clone's Size.
                        box.PadText = clone.ToString().TrimEnd();
                        box.MaxLength = clone.Size;
                        if (box.ShowDialog() == DialogResult.OK)
                            value = clone.Parse(box.PadText);
                    }
                    break;
            }

            // value stays null when either box is cancelled or Parse yields null; the button text
            // changes only when SetValue accepts the value, so a rejected entry leaves the old
            // text.
            if (value != null && clone.SetValue(value))
                btnValue.Text = clone.ToString();
        }

        private void btnDone_Click(object sender, System.EventArgs e)
        {
            // Without a structure, Done does nothing and the form stays open.
            if (null == structParam) return;
            int seek = 0;
            // The buffer is structParam.Size bytes long. Child bytes are copied big-endian, each
            // child at the sum of the Sizes before it. Bytes not filled stay zero, and children
            // longer than Size make Array.Copy throw.
            byte[] newValues = new byte[(int)structParam.Size];
            foreach (BradaTia.FieldBus.Profibus.Devices.Params.Param param in childParams)
            {
                byte[] temp = param.ToBigEndianBytes();
                if (temp != null)
                    Array.Copy(temp, 0, newValues, seek, temp.Length);
                // Advances by the declared Size rather than the bytes returned, so a child that
                // gives null or fewer bytes leaves its slot zero and later children keep their
                // offsets.
                seek += param.Size;
            }

            // FormWaiting performs the write with the packed bytes and reports OK, Abort or
            // another result.
            DialogResult result = FormWaiting.Entity.ShowWritingDialog(structParam, newValues);
            if (result == DialogResult.OK)
                DialogResult = DialogResult.OK;
            else if (result == DialogResult.Abort)
            {
                // On Abort, FormWaiting.Result holds what went wrong.
                if (FormWaiting.Result != null)
                {
                    PAError error = FormWaiting.Result as PAError;
                    if (null != error)
                    {
                        // A device PAError is shown as information, and the dialog still closes
                        // with OK.
                        IMessageBox.Show(uProfibusApp.GetProfibusErrorMessage(error), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        DialogResult = DialogResult.OK;
                    }
                    else if (FormWaiting.Result is System.Exception)
                    {
                        Exception ex = FormWaiting.Result as System.Exception;
                        // Any other exception is shown as a warning and the form stays open for
                        // another try; results other than OK and Abort also leave it open.
                        IMessageBox.Show(ex.Message, "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditForStructor));
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.btnDone = new BradaTia.Windows.Forms.ucButton();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTitle
            // 
            this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
            this.pnlTitle.Controls.Add(this.btnDone);
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.btnClose);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(800, 73);
            this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F);
            // 
            // btnDone
            // 
            this.btnDone.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnDone.ActiveImage")));
            this.btnDone.Image = ((System.Drawing.Image)(resources.GetObject("btnDone.Image")));
            this.btnDone.Location = new System.Drawing.Point(710, 0);
            this.btnDone.Name = "btnDone";
            this.btnDone.Size = new System.Drawing.Size(89, 73);
            this.btnDone.TabIndex = 48;
            this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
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
            // FormEditForStructor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditForStructor";
            this.Text = "FormEditForEnumerator";
            this.Load += new System.EventHandler(this.FormEditForStructor_Load);
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
