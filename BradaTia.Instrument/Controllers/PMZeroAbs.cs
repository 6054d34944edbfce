/*
 * A three-page wizard form that re-zeroes an absolute pressure module against a reference
 * pressure. Page 0 picks the manual or auto method, page 1 shows the live module reading and takes
 * a reference value, and page 2 shows old against new before zeroing. The constructor subscribes
 * to the controller's pressure event so the labels update live, and OnClosing removes that
 * handler. The tab index (0, 1, 2) is the only wizard state; the button handlers move it forward
 * and back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BradaTia.Instrument.PressureModules;
using BradaTia.Pressure;
using BradaTia.Resources;
using BradaTia.Windows.Forms;
using BradaTia.Advantech;
using BradaTia.Text;
using BradaTia;

namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// 绝对压力模块调点
    /// </summary>
    public class PMZeroAbs : Form
    {
        private ucToolBar tlbPMZero;
        private TabPage tpComfirm;
        private ucButton PreviousButton;
        private ucButton NextButton3;
        private ucLabel lbUnit5;
        private ucLabel ucLabel5;
        private ucLabel lbNew;
        private ucLabel lbUnit4;
        private ucLabel ucLabel2;
        private ucLabel lbOld;
        private TabPage tpZeroing;
        private ucLabel lbUnit1;
        private ucLabel lblAtomesphere;
        private ucLabel lblAtomesphereValue;
        private ucButton btnFetch;
        private ucButton NextButton2;
        private ucButton btnReference;
        private ucLabel lbUnit3;
        private ucLabel ucLabel13;
        private ucLabel lbUnit2;
        private ucLabel ucLabel15;
        private ucLabel lblReading;
        private TabPage tpZeroMethod;
        private ucButton NextButton;
        private ucTabButtonList ZeroTypeTabButtonList;
        private ucLabel ucLabel11;
        private TabControl tabcontrol;

        /// <summary>
        /// The module being zeroed, set once in the constructor; every reading and the final Zero
        /// call go through it.
        /// </summary>
        private PressureModule PM = null;

        private IContainer components = null;

        public PMZeroAbs(PressureModule module)
        {
            InitializeComponent();

            PM = module;

            // The tab control starts at y = 46 while the 73-pixel toolbar covers y 0–73, so the
            // toolbar must sit on top.
            tlbPMZero.BringToFront();

            // Index 0 is manual and index 1 is auto, following the order of the button list's
            // keywords.
            ZeroTypeTabButtonList.SelectedIndex = 0;

            Controller.Entity.OnPressureValueChanged += OnPressureValueChanged;
        }

        /// <summary>
        /// Runs on entering page 1. It turns off controller auto-zero, copies the unit name into
        /// all five unit labels, and shows the atmosphere row and fetch button only for the auto
        /// method.
        /// </summary>
        private void Initialize()
        {
            Controller.Entity.AutoZeroEnabled = false;
            string lblUnit = Controller.Entity.PressureUnitName;
            lbUnit1.Text = lbUnit2.Text = lbUnit3.Text = lbUnit4.Text = lbUnit5.Text = lblUnit;
            ucButton autoButton = btnFetch;
            ucLabel autoPressureTitle = lblAtomesphere;
            ucLabel autoPressure = lblAtomesphereValue;
            // This chained assignment sets lbUnit1's visibility and the flag in one step.
            bool flag = (lbUnit1.Visible = (ZeroTypeTabButtonList.SelectedIndex == 1));
            autoPressureTitle.Visible = (autoPressure.Visible = flag);
            autoButton.Visible = flag;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            Controller.Entity.OnPressureValueChanged -= OnPressureValueChanged;
            base.OnClosing(e);
        }

        /// <summary>
        /// The event may arrive off the UI thread, so the handler re-invokes itself on the form's
        /// thread with the same arguments. The value argument is ignored and the reading comes from
        /// PM.Pressure. Any exception is swallowed, leaving the labels unchanged.
        /// </summary>
        private void OnPressureValueChanged(Controller sender, float value)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    OnPressureValueChangedEventHandler method = OnPressureValueChanged;
                    object[] args = { sender, value };
                    this.Invoke(method, args);
                }
                else
                {
                    float pressure = (float)PressureUnits.ConvertFromKPa(PM.Pressure, Controller.Entity.PressureUnit);

                    lblReading.Text = Formatter.Format(pressure, (PM.Digits), PM.Decimals);

                    // The atmosphere label is formatted to 6 digits with 6 - bits decimals, where
                    // bits comes from 100 kPa in the display unit. A unit needing more integer
                    // digits therefore gets fewer decimals.
                    int bits = Formatter.Integerbits((long)PressureUnits.ConvertFromKPa(100, Controller.Entity.PressureUnit));

                    lblAtomesphereValue.Text = Formatter.Format(Controller.Entity.Atmosphere, 6, 6 - bits);
                }
            }
            catch{}
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            if(ZeroTypeTabButtonList.SelectedIndex == 1)
            {
                // The auto tolerance is in kPa and defaults to 0.1. With the barometer online it
                // becomes URV in kPa × Accuracy / 100; for example, URV 120 kPa and Accuracy 0.05
                // give 0.06 kPa.
                float accuracy = 0.1f;
                if (Controller.Entity.BarometerModule.IsOnline) accuracy = (float)PressureUnits.ConverttoKPa(Controller.Entity.BarometerModule.URV, Controller.Entity.BarometerModule.PressureUnit) * Controller.Entity.BarometerModule.Accuracy / 100;

                if (!PM.IsCanAutoAbsZeroed(accuracy))
                {
                    ISusi.BeepError();
                    IMessageBox.Show(Manager.GetString("Dalrafen_Setup_ZeroA_NotSupportAuto"), Manager.GetString("Dalrafen_Setup_ZeroA_Title"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
            }
            tabcontrol.SelectedIndex = 1;
            // Called after switching pages so that visibility matches the chosen method.
            Initialize();
        }

        private void NextButton2_Click(object sender, EventArgs e)
        {
            // Non-numeric text, including the initial "---", turns red and keeps the user on page
            // 1.
            if (!Formatter.IsNumber(btnReference.Text))
            {
                ISusi.BeepError();
                btnReference.ForeColor = Color.Red;
                return;
            }
            else
            {
                float atmosphereVal = float.Parse(btnReference.Text);
                float currentVal = (float)PressureUnits.ConvertFromKPa(PM.Pressure, Controller.Entity.PressureUnit);

                float accuracy = (float)PressureUnits.Convert(PM.URV, PM.PressureUnit, Controller.Entity.PressureUnit);
                
                string proble = Manager.GetString("Dalrafen_Setup_ZeroA_Exceed");

                // The threshold is the module URV in the display unit × 0.005 / 100; for example,
                // a 200 kPa URV gives 0.01. A larger gap asks the user to confirm, and No stays on
                // the page.
                if(Math.Abs(atmosphereVal - currentVal) > accuracy * .005 / 100 && IMessageBox.Show(proble, Manager.GetString("Dalrafen_Setup_ZeroA_Title"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                // The confirm page receives display text, which NextButton3_Click parses back into
                // numbers.
                lbOld.Text = lblReading.Text;
                lbNew.Text = btnReference.Text;

                tabcontrol.SelectedIndex = 2;
            }
        }

        private void NextButton3_Click(object sender, EventArgs e)
        {
            int bits = Formatter.Integerbits((long)PressureUnits.ConvertFromKPa(100, Controller.Entity.PressureUnit));

            // The reference is re-rounded with the atmosphere label's format, then converted to
            // kPa for PM.Zero; currentVal is used only in the log line.
            float atmosphereVal = float.Parse(Formatter.Format(float.Parse(lbNew.Text), 6, 6 - bits));
            float currentVal = (float)PressureUnits.ConvertFromKPa(float.Parse(lbOld.Text), Controller.Entity.PressureUnit);
            float zeroVal = (float)PressureUnits.ConverttoKPa(atmosphereVal, Controller.Entity.PressureUnit);

            //加日志
            BradaTia.LogHelper.WriteFatal(this.GetType(), string.Format("{0},{1},{2}", atmosphereVal.ToString(), currentVal.ToString(), zeroVal.ToString()));

            // Because of short-circuiting, ZeroControllerUndo runs only after Zero succeeds, and
            // both must return true for the success message.
            if (PM.Zero(zeroVal) && Controller.Entity.ZeroControllerUndo())
            {
                BradaTia.LogHelper.WriteFatal(this.GetType(), string.Format("module.Zero success"));
                IMessageBox.Show(Manager.GetString("Dalrafen_Setup_Zeroing_ZeroSuccessfulMessage"), Manager.GetString("Dalrafen_Setup_Zeroing_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                BradaTia.LogHelper.WriteFatal(this.GetType(), string.Format("module.Zero fail"));
                IMessageBox.Show(Manager.GetString("Dalrafen_Setup_Zeroing_ZeroFailedMessage"), Manager.GetString("Dalrafen_Setup_Zeroing_Title"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            // Set after both outcomes, so the dialog result alone does not tell the caller whether
            // zeroing succeeded.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void PreviousButton_Click(object sender, EventArgs e)
        {
            // Returns to the reference page with its entries kept.
            tabcontrol.SelectedIndex = 1;
        }

        private void btnFetch_Click(object sender, EventArgs e)
        {
            btnReference.Text = lblAtomesphereValue.Text;
            // Resets the red colour left by a failed validation.
            btnReference.ForeColor = Color.White;
        }

        private void btnReference_Click(object sender, EventArgs e)
        {
            INumericBox dlg = new INumericBox();

            // The entry range is 80–120 kPa converted to the display unit and rounded to the
            // controller's decimals; in kPa the title shows (80 ~ 120).
            dlg.Lower = Math.Round(PressureUnits.ConvertFromKPa(80, Controller.Entity.PressureUnit), Controller.Entity.Decimals);
            dlg.Upper = Math.Round(PressureUnits.ConvertFromKPa(120, Controller.Entity.PressureUnit), Controller.Entity.Decimals);

            string proble = Manager.GetString("Dalrafen_Setup_PMCalibration_Reference");
            dlg.Title = string.Format("{0}({1} ~ {2}){3}",proble, dlg.Lower, dlg.Upper, Controller.Entity.PressureUnitName);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                btnReference.Text = dlg.Value.ToString();
                btnReference.ForeColor = Color.White;
            }

            // The numeric dialog is disposed whether or not it was confirmed.
            dlg.Dispose();
        }

        private void tlbPMZero_OnCloseButtonClicked(object sender, EventArgs e)
        {
            string s = Manager.GetString("Dalrafen_Setup_Quit");
            // Closing asks first; Close then runs OnClosing, which unsubscribes the pressure
            // handler.
            if (IMessageBox.Show(s, Manager.GetString("Dalrafen_Setup_ZeroA_Title"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three tab pages in the order method, zeroing, confirm, matching the
        /// SelectedIndex values 0, 1 and 2 used by the handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlbPMZero = new ucToolBar();
            this.tpComfirm = new TabPage();
            this.lbOld = new ucLabel();
            this.ucLabel2 = new ucLabel();
            this.lbUnit4 = new ucLabel();
            this.lbNew = new ucLabel();
            this.ucLabel5 = new ucLabel();
            this.lbUnit5 = new ucLabel();
            this.NextButton3 = new ucButton();
            this.PreviousButton = new ucButton();
            this.tpZeroing = new TabPage();
            this.lblReading = new ucLabel();
            this.ucLabel15 = new ucLabel();
            this.lbUnit2 = new ucLabel();
            this.ucLabel13 = new ucLabel();
            this.lbUnit3 = new ucLabel();
            this.btnReference = new ucButton();
            this.NextButton2 = new ucButton();
            this.btnFetch = new ucButton();
            this.lblAtomesphereValue = new ucLabel();
            this.lblAtomesphere = new ucLabel();
            this.lbUnit1 = new ucLabel();
            this.tpZeroMethod = new TabPage();
            this.ucLabel11 = new ucLabel();
            this.ZeroTypeTabButtonList = new ucTabButtonList();
            this.NextButton = new ucButton();
            this.tabcontrol = new TabControl();
            this.tpComfirm.SuspendLayout();
            this.tpZeroing.SuspendLayout();
            this.tpZeroMethod.SuspendLayout();
            this.tabcontrol.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlbPMZero
            // 
            this.tlbPMZero.ButtonDoneVisible = false;
            this.tlbPMZero.Dock = DockStyle.Top;
            this.tlbPMZero.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.tlbPMZero.ForeColor = Color.White;
            this.tlbPMZero.LocalizableTextKeyword = "Dalrafen_Setup_ZeroA_Title";
            this.tlbPMZero.Location = new Point(0, 0);
            this.tlbPMZero.Name = "tlbPMZero";
            this.tlbPMZero.Size = new Size(800, 73);
            this.tlbPMZero.TabIndex = 5;
            this.tlbPMZero.OnCloseButtonClicked += new EventHandler(this.tlbPMZero_OnCloseButtonClicked);
            // 
            // tpComfirm
            // 
            this.tpComfirm.BackColor = Color.Black;
            this.tpComfirm.Controls.Add(this.PreviousButton);
            this.tpComfirm.Controls.Add(this.NextButton3);
            this.tpComfirm.Controls.Add(this.lbUnit5);
            this.tpComfirm.Controls.Add(this.ucLabel5);
            this.tpComfirm.Controls.Add(this.lbNew);
            this.tpComfirm.Controls.Add(this.lbUnit4);
            this.tpComfirm.Controls.Add(this.ucLabel2);
            this.tpComfirm.Controls.Add(this.lbOld);
            this.tpComfirm.Location = new Point(4, 25);
            this.tpComfirm.Name = "tpComfirm";
            this.tpComfirm.Size = new Size(802, 411);
            this.tpComfirm.Text = "tabPage3";
            // 
            // lbOld
            // 
            this.lbOld.Alignment = ContentAlignment.TopCenter;
            this.lbOld.BackColor = Color.Black;
            this.lbOld.Border = true;
            this.lbOld.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lbOld.ForeColor = Color.White;
            this.lbOld.Location = new Point(289, 141);
            this.lbOld.Name = "lbOld";
            this.lbOld.Size = new Size(224, 50);
            this.lbOld.TabIndex = 37;
            // 
            // ucLabel2
            // 
            this.ucLabel2.Alignment = ContentAlignment.TopRight;
            this.ucLabel2.BackColor = Color.Black;
            this.ucLabel2.Border = false;
            this.ucLabel2.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.ucLabel2.ForeColor = Color.DimGray;
            this.ucLabel2.LocalizableTextKeyword = "Dalrafen_Setup_ZeroA_OldValue";
            this.ucLabel2.Location = new Point(44, 141);
            this.ucLabel2.Name = "ucLabel2";
            this.ucLabel2.Size = new Size(224, 50);
            this.ucLabel2.TabIndex = 36;
            // 
            // lbUnit4
            // 
            this.lbUnit4.BackColor = Color.Black;
            this.lbUnit4.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lbUnit4.ForeColor = Color.DimGray;
            this.lbUnit4.Location = new Point(519, 141);
            this.lbUnit4.Name = "lbUnit4";
            this.lbUnit4.Size = new Size(132, 50);
            this.lbUnit4.TabIndex = 38;
            // 
            // lbNew
            // 
            this.lbNew.Alignment = ContentAlignment.TopCenter;
            this.lbNew.BackColor = Color.Black;
            this.lbNew.Border = true;
            this.lbNew.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lbNew.ForeColor = Color.White;
            this.lbNew.Location = new Point(289, 219);
            this.lbNew.Name = "lbNew";
            this.lbNew.Size = new Size(224, 50);
            this.lbNew.TabIndex = 40;
            // 
            // ucLabel5
            // 
            this.ucLabel5.Alignment = ContentAlignment.TopRight;
            this.ucLabel5.BackColor = Color.Black;
            this.ucLabel5.Border = false;
            this.ucLabel5.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.ucLabel5.ForeColor = Color.DimGray;
            this.ucLabel5.LocalizableTextKeyword = "Dalrafen_Setup_ZeroA_NewValue";
            this.ucLabel5.Location = new Point(44, 219);
            this.ucLabel5.Name = "ucLabel5";
            this.ucLabel5.Size = new Size(224, 50);
            this.ucLabel5.TabIndex = 39;
            // 
            // lbUnit5
            // 
            this.lbUnit5.BackColor = Color.Black;
            this.lbUnit5.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lbUnit5.ForeColor = Color.DimGray;
            this.lbUnit5.Location = new Point(519, 219);
            this.lbUnit5.Name = "lbUnit5";
            this.lbUnit5.Size = new Size(132, 50);
            this.lbUnit5.TabIndex = 41;
            // 
            // NextButton3
            // 
            this.NextButton3.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.NextButton3.ForeColor = Color.White;
            this.NextButton3.LocalizableTextKeyword = "Dalrafen_Setup_PMCalibration_Next";
            this.NextButton3.Location = new Point(540, 326);
            this.NextButton3.Name = "NextButton3";
            this.NextButton3.Size = new Size(224, 50);
            this.NextButton3.TabIndex = 42;
            this.NextButton3.Click += new EventHandler(this.NextButton3_Click);
            // 
            // PreviousButton
            // 
            this.PreviousButton.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.PreviousButton.ForeColor = Color.White;
            this.PreviousButton.LocalizableTextKeyword = "Dalrafen_Setup_PMCalibration_Previous";
            this.PreviousButton.Location = new Point(36, 326);
            this.PreviousButton.Name = "PreviousButton";
            this.PreviousButton.Size = new Size(224, 50);
            this.PreviousButton.TabIndex = 43;
            this.PreviousButton.Click += new EventHandler(this.PreviousButton_Click);
            // 
            // tpZeroing
            // 
            this.tpZeroing.BackColor = Color.Black;
            this.tpZeroing.Controls.Add(this.lbUnit1);
            this.tpZeroing.Controls.Add(this.lblAtomesphere);
            this.tpZeroing.Controls.Add(this.lblAtomesphereValue);
            this.tpZeroing.Controls.Add(this.btnFetch);
            this.tpZeroing.Controls.Add(this.NextButton2);
            this.tpZeroing.Controls.Add(this.btnReference);
            this.tpZeroing.Controls.Add(this.lbUnit3);
            this.tpZeroing.Controls.Add(this.ucLabel13);
            this.tpZeroing.Controls.Add(this.lbUnit2);
            this.tpZeroing.Controls.Add(this.ucLabel15);
            this.tpZeroing.Controls.Add(this.lblReading);
            this.tpZeroing.Location = new Point(4, 25);
            this.tpZeroing.Name = "tpZeroing";
            this.tpZeroing.Size = new Size(802, 411);
            this.tpZeroing.Text = "tabPage2";
            // 
            // lblReading
            // 
            this.lblReading.Alignment = ContentAlignment.TopCenter;
            this.lblReading.BackColor = Color.Black;
            this.lblReading.Border = true;
            this.lblReading.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lblReading.ForeColor = Color.White;
            this.lblReading.Location = new Point(289, 141);
            this.lblReading.Name = "lblReading";
            this.lblReading.Size = new Size(224, 50);
            this.lblReading.TabIndex = 34;
            // 
            // ucLabel15
            // 
            this.ucLabel15.Alignment = ContentAlignment.TopRight;
            this.ucLabel15.BackColor = Color.Black;
            this.ucLabel15.Border = false;
            this.ucLabel15.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.ucLabel15.ForeColor = Color.DimGray;
            this.ucLabel15.LocalizableTextKeyword = "Dalrafen_Setup_PMCalibration_Pressure";
            this.ucLabel15.Location = new Point(44, 141);
            this.ucLabel15.Name = "ucLabel15";
            this.ucLabel15.Size = new Size(224, 50);
            this.ucLabel15.TabIndex = 33;
            // 
            // lbUnit2
            // 
            this.lbUnit2.BackColor = Color.Black;
            this.lbUnit2.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lbUnit2.ForeColor = Color.DimGray;
            this.lbUnit2.Location = new Point(519, 141);
            this.lbUnit2.Name = "lbUnit2";
            this.lbUnit2.Size = new Size(132, 50);
            this.lbUnit2.TabIndex = 35;
            // 
            // ucLabel13
            // 
            this.ucLabel13.Alignment = ContentAlignment.TopRight;
            this.ucLabel13.BackColor = Color.Black;
            this.ucLabel13.Border = false;
            this.ucLabel13.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.ucLabel13.ForeColor = Color.DimGray;
            this.ucLabel13.LocalizableTextKeyword = "Dalrafen_Setup_PMCalibration_Reference";
            this.ucLabel13.Location = new Point(44, 219);
            this.ucLabel13.Name = "ucLabel13";
            this.ucLabel13.Size = new Size(224, 50);
            this.ucLabel13.TabIndex = 36;
            // 
            // lbUnit3
            // 
            this.lbUnit3.BackColor = Color.Black;
            this.lbUnit3.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lbUnit3.ForeColor = Color.DimGray;
            this.lbUnit3.Location = new Point(519, 219);
            this.lbUnit3.Name = "lbUnit3";
            this.lbUnit3.Size = new Size(132, 50);
            this.lbUnit3.TabIndex = 37;
            // 
            // btnReference
            // 
            this.btnReference.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.btnReference.ForeColor = Color.White;
            this.btnReference.Location = new Point(289, 219);
            this.btnReference.Name = "btnReference";
            this.btnReference.Size = new Size(224, 50);
            this.btnReference.TabIndex = 38;
            this.btnReference.Text = "---";
            this.btnReference.Click += new EventHandler(this.btnReference_Click);
            // 
            // NextButton2
            // 
            this.NextButton2.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.NextButton2.ForeColor = Color.White;
            this.NextButton2.LocalizableTextKeyword = "Dalrafen_Setup_PMCalibration_Next";
            this.NextButton2.Location = new Point(540, 326);
            this.NextButton2.Name = "NextButton2";
            this.NextButton2.Size = new Size(224, 50);
            this.NextButton2.TabIndex = 40;
            this.NextButton2.Click += new EventHandler(this.NextButton2_Click);
            // 
            // btnFetch
            // 
            this.btnFetch.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.btnFetch.ForeColor = Color.White;
            this.btnFetch.LocalizableTextKeyword = "Dalrafen_Setup_ZeroA_CaptureATM";
            this.btnFetch.Location = new Point(36, 326);
            this.btnFetch.Name = "btnFetch";
            this.btnFetch.Size = new Size(224, 50);
            this.btnFetch.TabIndex = 41;
            this.btnFetch.Click += new EventHandler(this.btnFetch_Click);
            // 
            // lblAtomesphereValue
            // 
            this.lblAtomesphereValue.Alignment = ContentAlignment.TopCenter;
            this.lblAtomesphereValue.BackColor = Color.Black;
            this.lblAtomesphereValue.Border = true;
            this.lblAtomesphereValue.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lblAtomesphereValue.ForeColor = Color.White;
            this.lblAtomesphereValue.Location = new Point(289, 63);
            this.lblAtomesphereValue.Name = "lblAtomesphereValue";
            this.lblAtomesphereValue.Size = new Size(224, 50);
            this.lblAtomesphereValue.TabIndex = 43;
            // 
            // lblAtomesphere
            // 
            this.lblAtomesphere.Alignment = ContentAlignment.TopRight;
            this.lblAtomesphere.BackColor = Color.Black;
            this.lblAtomesphere.Border = false;
            this.lblAtomesphere.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lblAtomesphere.ForeColor = Color.DimGray;
            this.lblAtomesphere.LocalizableTextKeyword = "Dalrafen_Dashboard_System_Atmosphere";
            this.lblAtomesphere.Location = new Point(44, 63);
            this.lblAtomesphere.Name = "lblAtomesphere";
            this.lblAtomesphere.Size = new Size(224, 50);
            this.lblAtomesphere.TabIndex = 42;
            // 
            // lbUnit1
            // 
            this.lbUnit1.BackColor = Color.Black;
            this.lbUnit1.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.lbUnit1.ForeColor = Color.DimGray;
            this.lbUnit1.Location = new Point(519, 63);
            this.lbUnit1.Name = "lbUnit1";
            this.lbUnit1.Size = new Size(132, 50);
            this.lbUnit1.TabIndex = 44;
            // 
            // tpZeroMethod
            // 
            this.tpZeroMethod.BackColor = Color.Black;
            this.tpZeroMethod.Controls.Add(this.NextButton);
            this.tpZeroMethod.Controls.Add(this.ZeroTypeTabButtonList);
            this.tpZeroMethod.Controls.Add(this.ucLabel11);
            this.tpZeroMethod.Location = new Point(4, 25);
            this.tpZeroMethod.Name = "tpZeroMethod";
            this.tpZeroMethod.Size = new Size(802, 411);
            this.tpZeroMethod.Text = "tabPage1";
            // 
            // ucLabel11
            // 
            this.ucLabel11.Alignment = ContentAlignment.TopRight;
            this.ucLabel11.BackColor = Color.Black;
            this.ucLabel11.Font = new Font("Lucida Sans Unicode", 11F, FontStyle.Regular);
            this.ucLabel11.ForeColor = Color.DimGray;
            this.ucLabel11.LocalizableTextKeyword = "Dalrafen_Setup_ZeroA_ZeroMethod";
            this.ucLabel11.Location = new Point(42, 125);
            this.ucLabel11.Name = "ucLabel11";
            this.ucLabel11.Size = new Size(174, 50);
            this.ucLabel11.TabIndex = 71;
            // 
            // ZeroTypeTabButtonList
            // 
            this.ZeroTypeTabButtonList.Alignment = ContentAlignment.TopCenter;
            this.ZeroTypeTabButtonList.ButtonsCount = 2;
            this.ZeroTypeTabButtonList.Columns = 2;
            this.ZeroTypeTabButtonList.Font = new Font("Lucida Sans Unicode", 11F, FontStyle.Regular);
            this.ZeroTypeTabButtonList.ForeColor = Color.White;
            this.ZeroTypeTabButtonList.LocalizableTextKeywords = new string[] {
        "Dalrafen_Apps_AutoStepSetting_Mannual",
        "Dalrafen_Apps_AutoStepSetting_Auto"};
            this.ZeroTypeTabButtonList.Location = new Point(237, 125);
            this.ZeroTypeTabButtonList.Name = "ZeroTypeTabButtonList";
            this.ZeroTypeTabButtonList.Rows = 1;
            this.ZeroTypeTabButtonList.Size = new Size(384, 50);
            this.ZeroTypeTabButtonList.TabIndex = 72;
            this.ZeroTypeTabButtonList.Texts = new string[] {
        "手动",
        "自动"};
            // 
            // NextButton
            // 
            this.NextButton.Font = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
            this.NextButton.ForeColor = Color.White;
            this.NextButton.LocalizableTextKeyword = "Dalrafen_Setup_PMCalibration_Next";
            this.NextButton.Location = new Point(540, 326);
            this.NextButton.Name = "NextButton";
            this.NextButton.Size = new Size(224, 50);
            this.NextButton.TabIndex = 73;
            this.NextButton.Click += new EventHandler(this.NextButton_Click);
            // 
            // tabcontrol
            // 
            this.tabcontrol.Controls.Add(this.tpZeroMethod);
            this.tabcontrol.Controls.Add(this.tpZeroing);
            this.tabcontrol.Controls.Add(this.tpComfirm);
            this.tabcontrol.Location = new Point(-5, 46);
            this.tabcontrol.Name = "tabcontrol";
            this.tabcontrol.SelectedIndex = 0;
            this.tabcontrol.Size = new Size(810, 440);
            this.tabcontrol.TabIndex = 6;
            // 
            // PMZeroAbs
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(800, 480);
            this.ControlBox = false;
            this.Controls.Add(this.tabcontrol);
            this.Controls.Add(this.tlbPMZero);
            this.ForeColor = Color.White;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "PMZeroAbs";
            this.Text = "Dalrafen_Setup_PMZeroAbs";
            this.tpComfirm.ResumeLayout(false);
            this.tpZeroing.ResumeLayout(false);
            this.tpZeroMethod.ResumeLayout(false);
            this.tabcontrol.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
