/*
 * Shows a modal waiting box while work runs on a BackgroundWorker, chiefly writing a value to a
 * device property. One instance is shared through Entity. ShowDialog or ShowWritingDialog stores
 * the work and its argument, the Load event starts a 300 ms timer, and the second tick launches
 * the worker. On completion the dialog result becomes OK when the work left a null result and
 * Abort otherwise, and that result is kept in the static Result field. The abort button requests
 * cancellation, closes with Cancel, and marks a still-running run so its completion is ignored.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using BradaTia.Windows.Forms;

namespace Dalrafen.Apps.HART
{
    public partial class FormWaiting : Form
    {
        /// <summary>
        /// Holds e.Result from the last completed run that was not aborted. The edit forms read it
        /// after an Abort to get the exception.
        /// </summary>
        public static object Result = null;

        private static FormWaiting entity = null;

        private System.Windows.Forms.Timer timer;

        private BackgroundWorker backgroundWorker;

        private DoWorkHandle doWork;

        private object doWorkObj;

        /// <summary>
        /// Counts timer ticks since the dialog loaded; the worker starts on the second one.
        /// </summary>
        private int counter;

        /// <summary>
        /// Set when Abort is pressed while the worker is busy, so that run's completion cannot set
        /// the result of a later showing.
        /// </summary>
        private bool abortedRun = false;

        private System.Reflection.PropertyInfo property;

        private System.ComponentModel.IContainer components;

        private FormWaiting()
        {
            timer = new System.Windows.Forms.Timer();
            backgroundWorker = null;
            doWork = null;
            doWorkObj = null;
            counter = 0;
            property = null;
            components = null;

            InitializeComponent();
            // Centers on the primary screen using the size set in InitializeComponent.
            this.Left = (Screen.PrimaryScreen.Bounds.Width - Width) / 2;
            this.Top = (Screen.PrimaryScreen.Bounds.Height - Height) / 2;

            backgroundWorker = new System.ComponentModel.BackgroundWorker();
            InitializeBackgoundWorker();

            timer.Interval = 300;
            timer.Tick += new EventHandler(timer_Tick);
            // The timer stays off until the Load event, so work begins only once the dialog is
            // shown.
            timer.Enabled = false;
        }

        public void Dispose()
        {
            timer.Enabled = false;
            timer.Dispose();

            if (backgroundWorker != null)
            {
                backgroundWorker.Dispose();
                backgroundWorker = null;
            }

            base.Dispose();
            // Clearing the singleton makes the next Entity access build a fresh form.
            entity = null;
        }

        public static FormWaiting Entity
        {
            get 
            {
                if(entity == null)
                {
                    entity = new FormWaiting();
                }
                return entity; 
            }
        }

        public static void ClearMemory()
        {
            if (entity != null)
            {
                entity.Dispose(true);
                entity = null;
            }        
        }
        
        private void Show()
        {
            base.Show();
        }

        /// <summary>
        /// Resets per-showing state before entering the modal loop. The return value is the
        /// DialogResult set by the completion handler or the abort button.
        /// </summary>
        public DialogResult ShowDialog(DoWorkHandle doWork, object doWorkObj)
        {
            this.doWork = doWork;
            this.doWorkObj = doWorkObj;

            counter = 0;

            btnAbort.Active = false;
            
            return base.ShowDialog();
        }

        public DialogResult ShowWritingDialog(System.Reflection.PropertyInfo prop, object objValue)
        {
            property = prop;

            return ShowDialog(new DoWorkHandle(WritingWork), objValue);
        }

        public void WritingWork(object obj, BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                // A cancel requested before this point skips the write. e.Result stays null, and
                // DoWork then marks the run cancelled.
                if(!backgroundWorker.CancellationPending) property.SetValue(uHARTApp.HartEntity.OnlineDevice, obj, null);

                e.Result = null;
            }
            catch (Exception ex)
            {
                // Exceptions go into e.Result rather than e.Error, and that is what turns a failed
                // write into an Abort result. Reflection wraps what the device property throws.
                e.Result = ex is TargetInvocationException ? ex.InnerException : ex;
            }
        }

        private void InitializeBackgoundWorker()
        {
            backgroundWorker.WorkerReportsProgress = false;

            // CancelAsync in the abort handler needs this; it throws InvalidOperationException
            // when cancellation is unsupported.
            backgroundWorker.WorkerSupportsCancellation = true;

            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (doWork != null) doWork(e.Argument, worker, e);

            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This run belongs to a dialog already closed by Abort. The flag is consumed here so
            // the next run is handled normally.
            if (abortedRun)
            {
                abortedRun = false;
                return;
            }

            if (e.Error != null)
            {
                IMessageBox.Show(e.Error.Message, "HART", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (e.Cancelled)
                this.DialogResult = DialogResult.Cancel;
            else
            {
                Result = e.Result;
                
                if (e.Result == null)
                    this.DialogResult = DialogResult.OK;
                else
                    this.DialogResult = DialogResult.Abort;
            }
        }
        
        private void timer_Tick(object sender, EventArgs e)
        {
            counter++;
            // The worker starts about 600 ms after load. If an earlier run is still busy, the
            // counter drops back to 1 so the start is retried on the next tick.
            if (counter == 2)
            {
                if (backgroundWorker.IsBusy)
                {
                    counter = 1;
                    return;
                }

                backgroundWorker.RunWorkerAsync(doWorkObj);

                counter = 0;
                timer.Enabled = false;
            }
        }

        private void btnAbort_Click(object sender, EventArgs e)
        {
            // Stopping the timer first keeps a run that has not yet started from launching after
            // the dialog closes.
            timer.Enabled = false;
            if (backgroundWorker.IsBusy) abortedRun = true;
            backgroundWorker.CancelAsync();
            this.DialogResult = DialogResult.Cancel;
        }

        private void FormWaiting_Load(object sender, EventArgs e)
        {
            counter = 0;
            timer.Enabled = true;
        }

        /// <summary>
        /// 清理所有正在使用的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
