/*
 * Shows a full-screen page for zeroing a pressure reading over PROFIBUS PA: a disabled tile shows
 * the value and unit of the node's ShowParam, and a button writes zero to its SubmitParam. One
 * cached instance is handed out by GetInstance and released by FreeMemory. Each activation queues
 * background reads on AsyncWorker, and GetValuesCallBack formats each result and passes it to the
 * tile through SetItemButtonValueText. Deactivating or closing the form clears that queue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Advantech;
using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices.Params;
using BradaTia.Resources;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.Profibus
{
    public class FormServiceForPressureZero : Form
    {
        #region 嵌入式代码
        private ucPanel pnlTitle;
        private ucLabel lblTitle;
        private ucButton btnClose;
        private ucButton btnPVZero;
        private ucParamItemButton btnItem;

        #endregion

        /// <summary>
        /// Reuses the cached form when one exists and swaps only its title and node. The caption is
        /// refreshed only when ShowParam exists, so a node without one keeps the old caption while
        /// Parameter becomes null; a null node also clears Parameter.
        /// </summary>
        public static FormServiceForPressureZero GetInstance(string title, MethodNodeInfo nodeInfo)
        {
            if (entity == null)
                entity = new FormServiceForPressureZero(title, nodeInfo);
            else
            {
                entity.lblTitle.Text = title;
                entity.nodeInfo = nodeInfo;
            }

            if (entity.nodeInfo != null)
            {
                if (entity.nodeInfo.ShowParam != null)
                    entity.btnItem.Text = uProfibusApp.GetProfibusDDLabel(entity.nodeInfo.ShowParam.Label);
                entity.btnItem.Parameter = entity.nodeInfo.ShowParam;
            }
            else
            {
                entity.btnItem.Parameter = null;
            }
            return entity;
        }

        /// <summary>
        /// Disposes the cached form and clears the static, so the next GetInstance builds a new
        /// one; with nothing cached it does nothing.
        /// </summary>
        public static void FreeMemory()
        {
            if (entity != null)
            {
                entity.nodeInfo = null;
                entity.Dispose(true);
                entity = null;
            }
        }

        // Fields
        private BradaTia.Instrument.Controllers.Controller _Controller = BradaTia.Instrument.Controllers.Controller.Entity;
        private MethodNodeInfo nodeInfo = null;
        private System.ComponentModel.IContainer components = null;
        private static FormServiceForPressureZero entity = null;

        // Methods
        private FormServiceForPressureZero(string title, MethodNodeInfo nodeInfo)
        {
            this.InitializeComponent();

            btnItem.Text = ucParamItemButton.defaultValue;
            btnItem.TextBounds = new Rectangle(15, 5, 200, 25);
            btnItem.ValueBounds = new Rectangle(40, 60, 280, 60);
            btnItem.ValueAlignment = StringAlignment.Center;
            btnItem.ValueColor = Color.Chocolate;
            btnItem.ValueFont = new Font(btnItem.Font.Name, 40, FontStyle.Regular);
            btnItem.UnitBounds = new Rectangle(100, 30, 230, 25);
            btnItem.UnitFont = new Font(btnItem.Font.Name, 16);
            // Disabled, so the tile is display only and is painted with its disabled image.
            btnItem.Enabled = false;

            lblTitle.Text = title;
            this.nodeInfo = nodeInfo;
        }

        /// <summary>
        /// Drops pending reads before the node's exit step runs, then sets Cancel, which closes the
        /// form when it is shown modally.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            AsyncWorker.Entity.Clear();
            if (nodeInfo != null)
            {
                nodeInfo.DoExitProcess();
            }
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Runs once per queued AsyncWork, possibly off the UI thread. workResult stays Uncertain
        /// on every path except an exception, which sets Failure and paints the text red. Buttons
        /// used as Param nodes are ignored.
        /// </summary>
        public void GetValuesCallBack(AsyncWork work, out AsyncWorkResult workResult)
        {
            workResult = AsyncWorkResult.Uncertain;

            if (work == null)
                return;

            Param param = work.Parameter;
            if (param == null)
                return;

            ucParamItemButton btn = work.UserData as ucParamItemButton;
            if (btn == null || btn.Usage == ucParamItemButton.NodeUsage.Param)
                return;

            int type = 0;
            string text = ucParamItemButton.defaultValue;
            Color foreColor = Color.Empty;
            try
            {
                // Type 0 updates the value and type 1 the unit. Class D values show in Chocolate
                // and writable ones in White; others keep the current ValueColor.
                if (param == btn.Parameter)
                {
                    type = 0;
                    if (param.Storeage == StoreClass.D)
                        foreColor = Color.Chocolate;
                    else if (param.IsCanWrite)
                        foreColor = Color.White;//操作提示
                    else
                        foreColor = btn.ValueColor;
                }
                else if (param == btn.Parameter.UnitParam)
                {
                    type = 1;
                    foreColor = btn.UnitColor;
                }

                // Class D params and readings not marked good are read from the device again; on a
                // read error the text stays at the placeholder dashes.
                if (param.IsGood && param.Storeage != StoreClass.D)
                    text = param.ToString();
                else
                {
                    PAError error = uProfibusApp.PAEntity.OnlineDevice.ReadParam(param);
                    if (PAError.IsNullOrNoError(error))
                    {
                        text = param.ToString();
                    }
                }
            }
            catch
            {
                workResult = AsyncWorkResult.Failure;
                foreColor = Color.Red;
            }
            finally
            {
                // Runs even after an exception, so the tile always gets a colour and a text.
                if (type == 0)
                    btn.ValueColor = foreColor;
                else if (type == 1)
                    btn.UnitColor = foreColor;
                SetItemButtonValueText(btn, type, text);
            }
        }

        private delegate void SetItemButtonValueTextCallback(ucParamItemButton btn, int type, string text);
        /// <summary>
        /// Off the tile's thread it re-enters itself through Invoke, which waits until the UI
        /// thread has applied the text; type 1 sets Unit and any other type sets Value.
        /// </summary>
        private void SetItemButtonValueText(ucParamItemButton btn, int type, string text)
        {
            if (btn == null)
                return;

            if (btn.InvokeRequired)
            {
                SetItemButtonValueTextCallback callback = new SetItemButtonValueTextCallback(SetItemButtonValueText);
                this.Invoke(callback, btn, type, text);
            }
            else
            {
                if (type == 1)
                    btn.Unit = text;
                else
                    btn.Value = text;
            }
        }

        /// <summary>
        /// Queues the unit read before the value read, each carrying the tile as user data so the
        /// callback knows which control to update. Every activation queues them again, including
        /// the one after zeroing.
        /// </summary>
        private void FormServiceForPressureZero_Activated(object sender, EventArgs e)
        {
            if (nodeInfo != null && nodeInfo.ShowParam != null)
            {
                if (nodeInfo.ShowParam.UnitParam != null)
                {
                    AsyncWork work1 = new AsyncWork(
                        nodeInfo.ShowParam.UnitParam,
                        GetValuesCallBack,
                        1,
                        btnItem);
                    AsyncWorker.Entity.AddAsyncWork(work1);
                }

                AsyncWork work2 = new AsyncWork(
                    nodeInfo.ShowParam,
                    GetValuesCallBack,
                    -1,
                    btnItem);
                AsyncWorker.Entity.AddAsyncWork(work2);
            }
        }

        /// <summary>
        /// Pending reads stop while another window is in front.
        /// </summary>
        private void FormServiceForPressureZero_Deactivate(object sender, EventArgs e)
        {
            AsyncWorker.Entity.Clear();
        }

        /// <summary>
        /// A failed Vent call only beeps and the form still loads. An empty Value is not painted,
        /// so the tile shows nothing until the first read arrives, rather than the dashes.
        /// </summary>
        private void FormServiceForPressureZero_Load(object sender, EventArgs e)
        {
            if (!_Controller.Vent())
            {
                ISusi.BeepError();
            }
            btnItem.Value = string.Empty;
        }

        /// <summary>
        /// Writes 0 to SubmitParam through the waiting dialog. An Abort result carries either a
        /// PAError, shown as an information box, or an Exception, shown by its message. Activating
        /// afterwards requeues the reads so the tile is read again.
        /// </summary>
        private void btnZero_Click(object sender, EventArgs e)
        {
            try
            {
                if (nodeInfo != null && nodeInfo.SubmitParam != null)
                {
                    DialogResult result = FormWaiting.Entity.ShowWritingDialog(nodeInfo.SubmitParam, (float)0);
                    if (result == DialogResult.Abort)
                    {
                        PAError error = FormWaiting.Result as PAError;
                        if (error != null)
                        {
                            IMessageBox.Show(uProfibusApp.GetProfibusErrorMessage(error), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            Exception exc = FormWaiting.Result as Exception;
                            if (exc != null)
                            {
                                IMessageBox.Show(exc.Message, "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                    }
                    this.Activate();
                }
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormServiceForPressureZero));
            this.pnlTitle = new BradaTia.Windows.Forms.ucPanel();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.btnClose = new BradaTia.Windows.Forms.ucButton();
            this.btnPVZero = new BradaTia.Windows.Forms.ucButton();
            this.btnItem = new Dalrafen.Apps.Profibus.ucParamItemButton();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTitle
            // 
            this.pnlTitle.Background = ((System.Drawing.Image)(resources.GetObject("pnlTitle.Background")));
            this.pnlTitle.Controls.Add(this.lblTitle);
            this.pnlTitle.Controls.Add(this.btnClose);
            this.pnlTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new System.Drawing.Size(800, 73);
            this.pnlTitle.TextFont = new System.Drawing.Font("Microsoft YaHei", 12F);
            // 
            // lblTitle
            // 
            this.lblTitle.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.LocalizableTextKeyword = "";
            this.lblTitle.Location = new System.Drawing.Point(199, 6);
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
            // btnPVZero
            // 
            this.btnPVZero.ActiveImage = ((System.Drawing.Image)(resources.GetObject("btnPVZero.ActiveImage")));
            this.btnPVZero.Image = ((System.Drawing.Image)(resources.GetObject("btnPVZero.Image")));
            this.btnPVZero.Location = new System.Drawing.Point(280, 345);
            this.btnPVZero.Name = "btnPVZero";
            this.btnPVZero.Size = new System.Drawing.Size(240, 60);
            this.btnPVZero.TabIndex = 43;
            this.btnPVZero.Click += new System.EventHandler(this.btnZero_Click);
            // 
            // btnItem
            // 
            this.btnItem.Location = new System.Drawing.Point(225, 146);
            this.btnItem.Name = "btnItem";
            this.btnItem.Size = new System.Drawing.Size(350, 150);
            this.btnItem.TabIndex = 44;
            this.btnItem.Text = "ucParamItemButton1";
            // 
            // FormServiceForPressureZero
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.btnItem);
            this.Controls.Add(this.btnPVZero);
            this.Controls.Add(this.pnlTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormServiceForPressureZero";
            this.Text = "FormServiceForPressureZero";
            this.Deactivate += new System.EventHandler(this.FormServiceForPressureZero_Deactivate);
            this.Load += new System.EventHandler(this.FormServiceForPressureZero_Load);
            this.Activated += new System.EventHandler(this.FormServiceForPressureZero_Activated);
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
