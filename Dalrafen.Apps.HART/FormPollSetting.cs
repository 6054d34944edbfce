/*
 * Lets the user pick one of two supply modes, then opens the polling dialog. Each radio button's
 * Tag holds its mode number. The constructor checks the button that matches the shared static
 * uHARTApp.SupplyMode, and checking any button writes its Tag back to that static. Done shows
 * FormPolling and, once it returns OK with an online device, opens the app dialog.
 */
using System;
using System.Windows.Forms;

using BradaTia;
using BradaTia.Windows.Forms;
using BradaTia.FieldBus.HART;

namespace Dalrafen.Apps.HART
{
    public partial class FormPollSetting : Form
    {
        uHARTApp hartApp = null;

        public FormPollSetting(uHARTApp app)
        {
            InitializeComponent();

            hartApp = app;

            // Any value other than 1 or 2 falls back to 1, so one of the two buttons' Tags can
            // match below.
            if(uHARTApp.SupplyMode != 1 && uHARTApp.SupplyMode != 2)
            {
                uHARTApp.SupplyMode = 1;
            }
            foreach (Control ctrl in this.Controls)
            {
                if (ctrl is ucRadioButton)
                {
                    ucRadioButton btn=ctrl as ucRadioButton;
                    int value = 0;
                    try
                    {
                        value = int.Parse(btn.Tag.ToString());
                    }
                    catch
                    {
                        value = 0;
                    }

                    // A Tag that fails to parse stays 0 and never matches. Setting Checked raises
                    // CheckedChanged, which writes the same mode back.
                    if (value == uHARTApp.SupplyMode)
                    {
                        btn.Checked = true;
                        break;
                    }
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnDone_Click(object sender, EventArgs e)
        {
            FormPolling.Entity.Owner = this;
            FormPolling.Entity.hartApp = hartApp;
            if (FormPolling.Entity.ShowDialog() == DialogResult.OK)
            {
                if (uHARTApp.HartEntity.OnlineDevice != null)
                {
                    FormPolling.Entity.Owner = null;

                    this.DialogResult = DialogResult.OK;
                    hartApp.ShowDialog();
                }
            }
        }

        private void ucRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ucRadioButton btn = sender as ucRadioButton;
            if (btn != null)
            {
                // Unchecking also raises this event, so only the newly checked button writes its
                // mode; for example, Tag "2" stores 2.
                if (btn.Checked)
                {
                    byte value = (byte)(int.Parse(btn.Tag.ToString()));
                    uHARTApp.SupplyMode = value;
                }
            }
        }
    }
}
