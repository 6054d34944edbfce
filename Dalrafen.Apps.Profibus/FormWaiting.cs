/*
 * Shows a borderless, centred modal dialog while one parameter or a list of parameters is written
 * to the online PROFIBUS PA device on a background worker. A ShowWritingDialog overload stores the
 * parameters and the cold-start choice, then ShowDialog picks the title and blocks, and Load
 * starts a 300 ms timer. For a plain write, the timer starts the worker after two ticks; a cold
 * start first switches the supply off and back on. The completion handler stores the work result
 * in the static Result and closes the dialog with OK, Abort or Cancel. One shared instance is
 * served by Entity and released by FreeMemory or Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using BradaTia;
using BradaTia.Windows.Forms;
using BradaTia.FieldBus.Profibus;
using BradaTia.FieldBus.Profibus.Devices;
using BradaTia.FieldBus.Profibus.Devices.Params;

namespace Dalrafen.Apps.Profibus
{
    public class FormWaiting : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set only when the worker finishes without error or cancellation. It holds null on
        /// success, or the PAError or Exception the work method placed in e.Result. It is not
        /// cleared on cancel, so it can still hold an earlier run's value.
        /// </summary>
        public static object Result = null;
        /// <summary>
        /// Created lazily by Entity and cleared by FreeMemory and Dispose, so the next Entity
        /// access builds a fresh form.
        /// </summary>
        private static FormWaiting entity = null;

        private IContainer components;
        ucButton btnAbort;
        ucLabel lblTitle;
        IAnimationBox iAnimationBox1;
        ucPanel ucPanel1;

        private Timer timer;
        private BackgroundWorker backgroundWorker;
        private DoWorkHandle doWork;

        private object workParamDatas;
        /// <summary>
        /// Counts timer ticks since the last phase change; each phase below waits for a fixed count
        /// before acting.
        /// </summary>
        private int counter;
        /// <summary>
        /// Phase of the write: 0 writes without a cold start, 1 waits to switch the supply off, 2
        /// waits to switch it back on, and 3 waits before writing.
        /// </summary>
        private int deviceColdStart;
        /// <summary>
        /// Set by Abort while the worker is busy, so the completion handler skips its message box
        /// and leaves Result and DialogResult untouched.
        /// </summary>
        private bool abortedRun;

        private Param param;
        private List<Param> paramList;

        /// <summary>
        /// FreeMemory goes through this overload, which releases only the designer container; the
        /// timer and worker are released by the parameterless Dispose.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWaiting));
            this.btnAbort = new BradaTia.Windows.Forms.ucButton();
            this.lblTitle = new BradaTia.Windows.Forms.ucLabel();
            this.iAnimationBox1 = new BradaTia.Windows.Forms.IAnimationBox();
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAbort
            // 
            this.btnAbort.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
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
            this.lblTitle.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.LocalizableTextKeyword = "";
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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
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

        private FormWaiting()
        {
            components = null;
            timer = new Timer();
            backgroundWorker = null;
            doWork = null;
            workParamDatas = null;
            counter = 0;
            deviceColdStart = 0;
            param = null;
            paramList = null;

            InitializeComponent();
            // Centres the form on the primary screen from its designer size, 530 by 204.
            Left = (Screen.PrimaryScreen.Bounds.Width - Width) / 2;
            Top = (Screen.PrimaryScreen.Bounds.Height - Height) / 2;

            backgroundWorker = new BackgroundWorker();
            InitializeBackgoundWorker();
            
            // Every delay in timer_Tick is a count of these 300 ms ticks.
            timer.Interval = 300;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = false;
        }

        public void Dispose()
        {
            // The timer is stopped before the worker is disposed, so no tick can reach a disposed
            // worker.
            timer.Enabled = false;
            timer.Dispose();

            if (backgroundWorker != null)
            {
                backgroundWorker.Dispose();
                backgroundWorker = null;
            }

            base.Dispose();
            entity = null;
        }

        public static void FreeMemory()
        {
            if (entity != null)
            {
                entity.Dispose(true);
                entity = null;
            }
        }

        public static FormWaiting Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = new FormWaiting();
                }

                return entity;
            }
        }
        private void Show()
        {
            base.Show();
        }

        /// <summary>
        /// Resets the tick counter so each dialog waits its full delay. When called directly rather
        /// than through ShowWritingDialog, deviceColdStart keeps what the last run left; after a
        /// finished cold start that is 3, which still selects the cold-start title.
        /// </summary>
        public DialogResult ShowDialog(DoWorkHandle doWork,object data)
        {
            this.doWork = doWork;
            workParamDatas = data;
            counter = 0;
            btnAbort.Active = false;

            if (deviceColdStart > 0)
                lblTitle.LocalizableTextKeyword = "Dalrafen_Apps_Profibus_IsColdStart";
            else
                lblTitle.LocalizableTextKeyword = "Dalrafen_Apps_Profibus_Waiting";

            // Blocks until a handler sets DialogResult; the Load handler starts the timer that
            // eventually launches the worker.
            return base.ShowDialog();
            
        }

        public DialogResult ShowWritingDialog(Param para,object data)
        {
            param = para;
            deviceColdStart = 0;
            return ShowDialog(new DoWorkHandle(WritingWork), data);
        }

        public DialogResult ShowWritingDialog(Param para, object data,bool isColdStart)
        {
            param = para;

            if (isColdStart)
                deviceColdStart = 1;
            else
                deviceColdStart = 0;
            return ShowDialog(new DoWorkHandle(WritingWork), data);
        }

        public DialogResult ShowWritingDialog(List<Param> paramList, List<object> dataList)
        {
            this.paramList = paramList;

            deviceColdStart = 0;
            return ShowDialog(new DoWorkHandle(WritingWorkBatch), dataList);
        }

        public void WritingWork(object data, 
            BackgroundWorker worker,
            DoWorkEventArgs e)
        {
            // Exceptions are caught and returned as e.Result, so they reach the completion handler
            // as a non-null result and give DialogResult.Abort rather than the e.Error branch.
            try
            {
                PAError failure = null;

                // Cancellation is checked only before the write starts; a write already under way
                // is not interrupted.
                if (!backgroundWorker.CancellationPending)
                    failure = uProfibusApp.PAEntity.OnlineDevice.WriteParam(param, data);

                if (PAError.IsNullOrNoError(failure))
                    e.Result = null;
                else
                    e.Result = failure;
            }
            catch(Exception ex)
            {
                e.Result = ex;
            }
        }

        public void WritingWorkBatch(object datas,
            BackgroundWorker worker,
            DoWorkEventArgs e)
        {
            try
            {
                PAError failure = null;
                List<object> dataList = datas as List<object>;

                // When either list is null or the counts differ, nothing is written and e.Result
                // stays null, which the completion handler reports as OK.
                if (!backgroundWorker.CancellationPending && paramList != null && dataList != null && paramList.Count == dataList.Count)
                {
                    for (int i = 0; i < paramList.Count; i++)
                    {
                        failure = uProfibusApp.PAEntity.OnlineDevice.WriteParam(paramList[i], dataList[i]);

                        // Stops at the first failing parameter, so the parameters after it are not
                        // written.
                        if (!PAError.IsNullOrNoError(failure))
                        {
                            e.Result = failure;
                            return;
                        }
                    }
                }

                e.Result = null;
                
            }
            catch (Exception ex)
            {
                e.Result = ex;
            }
        }

        private void InitializeBackgoundWorker()
        {
            backgroundWorker.WorkerReportsProgress = false;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
        }

        void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (doWork != null)
                doWork(e.Argument, worker, e);

            // Because CancelAsync only raises a flag, this marks the run cancelled after doWork
            // returns, not during it.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The abort already set DialogResult and restored the supply, so the late completion
            // is ignored and the flag is reset for the next run.
            if (abortedRun)
            {
                abortedRun = false;
                return;
            }

            if (e.Error != null)
            {
                IMessageBox.Show(e.Error.Message, "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if(e.Cancelled)
            {
                timer.Enabled = false;
                counter = 0;

                // Restores the supply to 24 V on with PA bus mode if the cold start had switched
                // it off.
                if (deviceColdStart > 0 && uProfibusApp.SupplyMode != AngulusSupplyMode.Simulate)
                    uProfibusApp.SupplyMode = AngulusSupplyMode.Simulate;

                base.DialogResult = DialogResult.Cancel;
            }
            else
            {
                Result = e.Result;

                if (Result == null)
                    base.DialogResult = DialogResult.OK;
                else
                {
                    base.DialogResult = DialogResult.Abort;
                }
            }
        }

        void timer_Tick(object sender, EventArgs e)
        {
            // The worker is busy only after it has been started, and starting it again while busy
            // would throw.
            if (backgroundWorker.IsBusy) return;
            counter++;

            // Cold-start step 1: after 2 ticks (600 ms), switches the supply off.
            if (deviceColdStart == 1 && counter == 2)
            {
                uProfibusApp.SupplyMode = AngulusSupplyMode.Inactive;
                counter = 0;
                deviceColdStart++;
            }
            else if (deviceColdStart == 2 && counter == (1000 + timer.Interval - 1) / timer.Interval)
            {
                uProfibusApp.SupplyMode = AngulusSupplyMode.Simulate;
                lblTitle.LocalizableTextKeyword = "Dalrafen_Apps_Profibus_Waiting";
                // Refreshes the label at once, because the UI thread stays in this tick handler
                // until it returns.
                lblTitle.Refresh();
                counter = 0;
                deviceColdStart++;
            }
            else if ((deviceColdStart == 3 && counter == 5) || (deviceColdStart == 0 && counter == 2))
            {
                backgroundWorker.RunWorkerAsync(workParamDatas);
                counter = 0;
                timer.Enabled = false;
            }
        }

        private void btnAbort_Click(object sender, EventArgs e)
        {
            timer.Enabled = false;
            // Switches the supply back on if an abort comes between the off and on steps of a cold
            // start.
            if (deviceColdStart > 0 && uProfibusApp.SupplyMode != AngulusSupplyMode.Simulate)
                uProfibusApp.SupplyMode = AngulusSupplyMode.Simulate;
            if (backgroundWorker.IsBusy) abortedRun = true;
            // Only requests cancellation; the dialog closes at once through DialogResult while any
            // running write finishes in the background.
            backgroundWorker.CancelAsync();
            base.DialogResult = DialogResult.Cancel;
        }

        private void FormWaiting_Load(object sender, EventArgs e)
        {
            counter = 0;
            timer.Enabled = true;

        }

    }

    /// <summary>
    /// The supply codes of uProfibusApp.SupplyMode that the cold start switches between: 24 V on
    /// with PA bus mode, and 24 V off with Normal bus mode.
    /// </summary>
    public static class AngulusSupplyMode
    {
        public const byte Simulate = 1;
        public const byte Inactive = 2;
    }

    /// <summary>
    /// Uncertain is 0, so a default-initialised value of this enum is Uncertain.
    /// </summary>
    public enum AsyncWorkResult
    {
        Uncertain = 0,
        Failure = -1,
        Success = 1
    }

    public delegate void AsyncWorkCallBack(AsyncWork asyncWork, out AsyncWorkResult resultFlag);

    /// <summary>
    /// Signature of the work methods run by backgroundWorker_DoWork; they report their outcome
    /// through e.Result, where null means success.
    /// </summary>
    public delegate void DoWorkHandle(object data,BackgroundWorker worker,DoWorkEventArgs e);
    public delegate void RunWorkSuccess(FormWaiting form);
    public delegate void RunWorkFailure(FormWaiting form);
}
