/*
 * Lets the user pick which process variable the app tracks, from a popup list built at run time
 * from the app's ProcessArray. ProcessVariable pairs a Param with its display text, and each entry
 * becomes a button whose Tag holds that Param. A click finds the matching entry and passes its
 * text and Param to the app before restarting the variable update, then closes the form. The form
 * also closes when it loses activation.
 */
using System;
using System.Windows.Forms;
using BradaTia.FieldBus.Profibus.Devices.Params;
using System.Drawing;
using System.ComponentModel;
using BradaTia.Advantech;

namespace Dalrafen.Apps.Profibus
{
    /// <summary>
    /// Read-only pair; Parameter is matched with == both when marking the current entry and when
    /// handling a click.
    /// </summary>
    public struct ProcessVariable
    {
        private string text;
        private Param parameter;

        public string Text
        {
            get { return text; }
        }

        public Param Parameter
        {
            get { return parameter; }
        }

        public ProcessVariable(Param param, string text)
        {
            this.parameter = param;
            this.text = text;
        }
    }

    public class FormProcess : System.Windows.Forms.Form
    {
        private BradaTia.Windows.Forms.ucPanel pnlList;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlList = new BradaTia.Windows.Forms.ucPanel();
            this.SuspendLayout();

            this.pnlList.BackColor = System.Drawing.Color.Black;
            this.pnlList.Border = true;
            this.pnlList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlList.Location = new System.Drawing.Point(0, 0);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(204, 166);

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ControlBox = false;
            this.ClientSize = new System.Drawing.Size(204, 166);
            this.Controls.Add(pnlList);
            this.Name = "FormProcess";
            this.Text = "FormProcess";
            this.Deactivate += new System.EventHandler(FormProcess_Deactivate);

            this.ResumeLayout(false);

            this.Left = 195;
            this.Top = 76;
        }
        #endregion

        private System.ComponentModel.IContainer components = null;

        private uProfibusApp paApp = null;
        public FormProcess(uProfibusApp app)
        {
            InitializeComponent();
            paApp = app;

            // Running vertical offset: each 40-pixel button advances it by 41, leaving a 1-pixel
            // gap. With three entries the buttons sit at 1, 42 and 83, and top ends at 124.
            int top = 1;

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormProcess));

            this.SuspendLayout();

            foreach (ProcessVariable pv in paApp.ProcessArray)
            {
                BradaTia.Windows.Forms.ucButton label = new BradaTia.Windows.Forms.ucButton();
                label.Click += new System.EventHandler(this.btnSetProcess_Click);
                label.Active = false;
                label.Image = (System.Drawing.Image)(resources.GetObject("btnProcess.Image"));
                label.ActiveImage = (System.Drawing.Image)(resources.GetObject("btnProcess.ActiveImage"));
                label.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
                label.ForeColor = System.Drawing.Color.White;
                label.Width = 201;
                label.Height = 40;
                label.Location = new System.Drawing.Point(1, top);
                top += (label.Height + 1);
                // Keeping the Param in Tag lets the click handler map a button back to its entry
                // without an index.
                label.Tag = pv.Parameter;
                label.Text = pv.Text;
                label.Parent = pnlList;
                // Highlights the entry whose Param is the app's current ProcessParam.
                if (pv.Parameter == paApp.ProcessParam)
                    label.Focused = true;
                else
                    label.Focused = false;
            }

            // Height fits the buttons plus a 1-pixel bottom margin, so the three-entry example
            // gives 125. With an empty array top stays 1 and the height is 2.
            this.ClientSize = new System.Drawing.Size(204, top + 1);

            this.ResumeLayout(false);
        }

        private void btnSetProcess_Click(object sender, EventArgs e)
        {
            BradaTia.Windows.Forms.ucButton btn = sender as BradaTia.Windows.Forms.ucButton;
            // A sender that is not a button, or has no Tag, gives a beep instead of a selection.
            if (btn != null && btn.Tag != null)
            {
                Param param = btn.Tag as Param;

                foreach (ProcessVariable pv in paApp.ProcessArray)
                {
                    if (pv.Parameter == param)
                    {
                        // Text and ProcessParam are set before the update restarts, so the update
                        // runs on the newly chosen parameter.
                        paApp.SetProcessNaviText(pv.Text);
                        paApp.ProcessParam = pv.Parameter;
                        paApp.StartToUpdateProcessVariable();
                        break;
                    }
                }
                // The form closes even when no entry matched the Param.
                this.Close();
            }
            else
                ISusi.Beep(100, 3);
        }

        private void FormProcess_Deactivate(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
