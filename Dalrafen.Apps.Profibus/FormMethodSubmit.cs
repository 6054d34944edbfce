/*
 * Shows a confirmation prompt for a method node. Done writes the node's submit parameter and value
 * through the shared waiting dialog and closes with OK only when that write returns OK. Close runs
 * the node's exit process and returns Cancel.
 */
using System;
using System.Windows.Forms;
using BradaTia.FieldBus.Profibus;
using BradaTia.Windows.Forms;
namespace Dalrafen.Apps.Profibus
{
    public partial class FormMethodSubmit : Form
    {
        /// <summary>
        /// May be null; both handlers check it before use.
        /// </summary>
        MethodNodeInfo nodeInfo = null;
        public FormMethodSubmit(string title, MethodNodeInfo nodeInfo)
        {
            InitializeComponent();
            lblTitle.Text = title;
            this.nodeInfo = nodeInfo;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (this.nodeInfo != null)
                this.nodeInfo.DoExitProcess();
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            // Without a node or submit parameter, Done does nothing and the dialog stays open.
            if (this.nodeInfo == null || this.nodeInfo.SubmitParam == null) return;
            DialogResult result = FormWaiting.Entity.ShowWritingDialog(this.nodeInfo.SubmitParam, this.nodeInfo.SubmitValue);
            // Any result other than OK leaves DialogResult unset, so the dialog stays open after
            // an error message is shown.
            if (result == DialogResult.Abort && FormWaiting.Result != null)
            {
                PAError err = FormWaiting.Result as PAError;
                if (err != null)
                {
                    IMessageBox.Show(uProfibusApp.GetProfibusErrorMessage(err), "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                Exception ex = FormWaiting.Result as Exception;
                if (ex != null)
                {
                    IMessageBox.Show(ex.Message, "PROFIBUS PA", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

            }
            else if (result == DialogResult.OK)
            {
                if (this.nodeInfo != null)
                    this.nodeInfo.DoExitProcess();
                // Setting DialogResult closes the form when it was shown modally.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
