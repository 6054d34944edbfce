/*
 * Shows a borderless popup that lets the user pick the controller's work mode together with its
 * digit resolution. Three mode labels sit beside three rows of digit buttons. Each label and its
 * row share a Tag of 0, 1 or 2, which is both the mode value and the array index. Each activation
 * refreshes the rows from Controller.Entity: it highlights the current mode, disables digits below
 * MinimumDigits and preselects the current digit. A tap on a row asks the controller for that
 * mode, saves the mode and digits to Controller.config and closes the form, or beeps if the mode
 * is refused.
 */
using System;
using System.ComponentModel;
using BradaTia.Windows.Forms;
using BradaTia.Profile;

namespace BradaTia.Instrument.Controllers
{
    /// <summary>
    /// ControlBar的摘要说明。
    /// </summary>
    public class ControlModes : System.Windows.Forms.Form
    {

        /// <summary>
        /// Lazily created and not thread safe; the form is expected to be used only from the UI
        /// thread.
        /// </summary>
        private static ControlModes _entity = null;

        /// <summary>
        /// Every read after the first returns the same form, until Initialize replaces it.
        /// </summary>
        public static ControlModes Entity
        {
            get
            {
                if (_entity == null)
                    _entity = new ControlModes();
                return _entity;
            }
        }

        private BradaTia.Windows.Forms.ucLabel btnManual;
        private BradaTia.Windows.Forms.ucLabel btnStableMode;
        private BradaTia.Windows.Forms.ucLabel btnFast;
        private BradaTia.Windows.Forms.ucPanel ucPanel1;
        private BradaTia.Windows.Forms.ucLabel lbMode;
        private BradaTia.Windows.Forms.ucLabel lbDigit;
        private BradaTia.Windows.Forms.ucTabButtonList tbFast;
        private BradaTia.Windows.Forms.ucTabButtonList tbManual;
        private BradaTia.Windows.Forms.ucTabButtonList tbStable;

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ControlModes()
        {
            //
            // Windows 窗体设计支持所必需的
            //
            InitializeComponent();

            // The order must follow the Tag values 0, 1, 2, because OnActivated pairs items[i]
            // with digits[i] and the click handler indexes digits by Tag.
            this.items = new ucLabel[] { btnFast, btnStableMode, btnManual };

            this.digits = new ucTabButtonList[] { tbFast, tbStable, tbManual };

            // The default constructor pins the popup at a fixed screen position. The size is one
            // pixel wider and taller than the designer client size of 343 by 165.
            this.Left = 502;
            this.Top = 76;
            this.Width = 344;
            this.Height = 166;
        }

        /// <summary>
        /// Same setup as the default constructor, except that the caller chooses the position. The
        /// items and digits arrays must be built here too, because both OnActivated and the click
        /// handler index them.
        /// </summary>
        public ControlModes(int left, int top)
        {
            InitializeComponent();

            this.items = new ucLabel[] { btnFast, btnStableMode, btnManual };

            this.digits = new ucTabButtonList[] { tbFast, tbStable, tbManual };

            this.Left = left;
            this.Top = top;
            this.Width = 344;
            this.Height = 166;
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlModes));
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.tbManual = new BradaTia.Windows.Forms.ucTabButtonList();
            this.tbStable = new BradaTia.Windows.Forms.ucTabButtonList();
            this.tbFast = new BradaTia.Windows.Forms.ucTabButtonList();
            this.lbDigit = new BradaTia.Windows.Forms.ucLabel();
            this.lbMode = new BradaTia.Windows.Forms.ucLabel();
            this.btnFast = new BradaTia.Windows.Forms.ucLabel();
            this.btnStableMode = new BradaTia.Windows.Forms.ucLabel();
            this.btnManual = new BradaTia.Windows.Forms.ucLabel();
            this.ucPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Border = true;
            this.ucPanel1.Controls.Add(this.tbManual);
            this.ucPanel1.Controls.Add(this.tbStable);
            this.ucPanel1.Controls.Add(this.tbFast);
            this.ucPanel1.Controls.Add(this.lbDigit);
            this.ucPanel1.Controls.Add(this.lbMode);
            this.ucPanel1.Controls.Add(this.btnFast);
            this.ucPanel1.Controls.Add(this.btnStableMode);
            this.ucPanel1.Controls.Add(this.btnManual);
            this.ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(343, 165);
            // 
            // tbManual
            // 
            this.tbManual.ActiveImage = ((System.Drawing.Image)(resources.GetObject("tbManual.ActiveImage")));
            this.tbManual.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.tbManual.ButtonsCount = 3;
            this.tbManual.Columns = 3;
            this.tbManual.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F);
            this.tbManual.ForeColor = System.Drawing.Color.White;
            this.tbManual.Image = ((System.Drawing.Image)(resources.GetObject("tbManual.Image")));
            this.tbManual.LocalizableTextKeywords = new string[0];
            this.tbManual.Location = new System.Drawing.Point(108, 124);
            this.tbManual.Name = "tbManual";
            this.tbManual.Rows = 1;
            this.tbManual.Size = new System.Drawing.Size(234, 40);
            this.tbManual.TabIndex = 94;
            this.tbManual.Tag = "2";
            this.tbManual.Texts = new string[] {
        "3",
        "4"};
            this.tbManual.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbModeDigitSelect_Click);
            // 
            // tbStable
            // 
            this.tbStable.ActiveImage = ((System.Drawing.Image)(resources.GetObject("tbStable.ActiveImage")));
            this.tbStable.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.tbStable.ButtonsCount = 3;
            this.tbStable.Columns = 3;
            this.tbStable.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F);
            this.tbStable.ForeColor = System.Drawing.Color.White;
            this.tbStable.Image = ((System.Drawing.Image)(resources.GetObject("tbStable.Image")));
            this.tbStable.Location = new System.Drawing.Point(108, 83);
            this.tbStable.Name = "tbStable";
            this.tbStable.Rows = 1;
            this.tbStable.Size = new System.Drawing.Size(234, 40);
            this.tbStable.TabIndex = 93;
            this.tbStable.Tag = "1";
            this.tbStable.Texts = new string[] {
        "4",
        "5",
        "6"};
            this.tbStable.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbModeDigitSelect_Click);
            // 
            // tbFast
            // 
            this.tbFast.ActiveImage = ((System.Drawing.Image)(resources.GetObject("tbFast.ActiveImage")));
            this.tbFast.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.tbFast.ButtonsCount = 3;
            this.tbFast.Columns = 3;
            this.tbFast.Font = new System.Drawing.Font("Lucida Sans Unicode", 11F);
            this.tbFast.ForeColor = System.Drawing.Color.White;
            this.tbFast.Image = ((System.Drawing.Image)(resources.GetObject("tbFast.Image")));
            this.tbFast.Location = new System.Drawing.Point(108, 42);
            this.tbFast.Name = "tbFast";
            this.tbFast.Rows = 1;
            this.tbFast.Size = new System.Drawing.Size(234, 40);
            this.tbFast.TabIndex = 92;
            this.tbFast.Tag = "0";
            this.tbFast.Texts = new string[] {
        "4",
        "5",
        "6"};
            this.tbFast.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbModeDigitSelect_Click);
            // 
            // lbDigit
            // 
            this.lbDigit.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lbDigit.BackColor = System.Drawing.Color.DimGray;
            this.lbDigit.Background = ((System.Drawing.Image)(resources.GetObject("lbDigit.Background")));
            this.lbDigit.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lbDigit.ForeColor = System.Drawing.Color.Silver;
            this.lbDigit.LocalizableTextKeyword = "Dalrafen_Setup_Control_Resolution";
            this.lbDigit.Location = new System.Drawing.Point(108, 1);
            this.lbDigit.Name = "lbDigit";
            this.lbDigit.Size = new System.Drawing.Size(234, 41);
            this.lbDigit.TabIndex = 43;
            this.lbDigit.Text = "Digit";
            // 
            // lbMode
            // 
            this.lbMode.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.lbMode.BackColor = System.Drawing.Color.DimGray;
            this.lbMode.Background = ((System.Drawing.Image)(resources.GetObject("lbMode.Background")));
            this.lbMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lbMode.ForeColor = System.Drawing.Color.Silver;
            this.lbMode.LocalizableTextKeyword = "Dalrafen_Setup_Control_WorkMode";
            this.lbMode.Location = new System.Drawing.Point(1, 1);
            this.lbMode.Name = "lbMode";
            this.lbMode.Size = new System.Drawing.Size(107, 41);
            this.lbMode.TabIndex = 42;
            this.lbMode.Text = "Mode";
            // 
            // btnFast
            // 
            this.btnFast.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.btnFast.BackColor = System.Drawing.Color.DimGray;
            this.btnFast.Background = ((System.Drawing.Image)(resources.GetObject("btnFast.Background")));
            this.btnFast.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnFast.ForeColor = System.Drawing.Color.Silver;
            this.btnFast.LocalizableTextKeyword = "Dalrafen_Setup_Control_WorkMode0";
            this.btnFast.Location = new System.Drawing.Point(1, 42);
            this.btnFast.Name = "btnFast";
            this.btnFast.Size = new System.Drawing.Size(107, 41);
            this.btnFast.TabIndex = 37;
            this.btnFast.Tag = "0";
            this.btnFast.Text = "Standard";
            // 
            // btnStableMode
            // 
            this.btnStableMode.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.btnStableMode.BackColor = System.Drawing.Color.DimGray;
            this.btnStableMode.Background = ((System.Drawing.Image)(resources.GetObject("btnStableMode.Background")));
            this.btnStableMode.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnStableMode.ForeColor = System.Drawing.Color.Silver;
            this.btnStableMode.LocalizableTextKeyword = "Dalrafen_Setup_Control_WorkMode1";
            this.btnStableMode.Location = new System.Drawing.Point(1, 83);
            this.btnStableMode.Name = "btnStableMode";
            this.btnStableMode.Size = new System.Drawing.Size(107, 41);
            this.btnStableMode.TabIndex = 38;
            this.btnStableMode.Tag = "1";
            this.btnStableMode.Text = "Stable";
            // 
            // btnManual
            // 
            this.btnManual.Alignment = System.Drawing.ContentAlignment.TopCenter;
            this.btnManual.BackColor = System.Drawing.Color.DimGray;
            this.btnManual.Background = ((System.Drawing.Image)(resources.GetObject("btnManual.Background")));
            this.btnManual.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.btnManual.ForeColor = System.Drawing.Color.Silver;
            this.btnManual.LocalizableTextKeyword = "Dalrafen_Setup_Control_WorkMode2";
            this.btnManual.Location = new System.Drawing.Point(1, 124);
            this.btnManual.Name = "btnManual";
            this.btnManual.Size = new System.Drawing.Size(107, 40);
            this.btnManual.TabIndex = 39;
            this.btnManual.Tag = "2";
            this.btnManual.Text = "Fast";
            // 
            // ControlModes
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(343, 165);
            this.ControlBox = false;
            this.Controls.Add(this.ucPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControlModes";
            this.Text = "Dalrafen_Menu_ControlModes";
            this.ucPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Replaces the cached instance without disposing the previous form.
        /// </summary>
        public static void Initialize()
        {
            _entity = new ControlModes();
        }

        /// <summary>
        /// Closing when the form loses focus makes it act like a popup that is dismissed by tapping
        /// elsewhere.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            this.Close();
        }

        private void btnSetMeasurement_Click(object sender, EventArgs e)
        {
            // Casts to ucButton, but the mode labels are ucLabel and no handler attaches to this
            // method.
            byte b = byte.Parse((sender as ucButton).Tag.ToString());

            // SetWorkMode reports success as a bool, and only a success logs the change and closes
            // the form.
            if (Controller.Entity.SetWorkMode((WorkModes)b))
            {
                LogHelper.WriteInfo(this.GetType(), string.Format("Local: Set ControllerWorkMode:{0}", (WorkModes)b));
                this.Close();
            }
            else
            {
                BradaTia.Advantech.ISusi.Beep(100, 3);
            }

        }

        /// <summary>
        /// Parallel arrays: items[i] is the mode label and digits[i] the digit row for mode i. Both
        /// stay null until a constructor fills them.
        /// </summary>
        private ucLabel[] items = null;
        private ucTabButtonList[] digits = null;

        /// <summary>
        /// Captured once when the form is built. The handlers read and write Digits through this
        /// field but read the mode through Controller.Entity.
        /// </summary>
        private Controller _Controller = Controller.Entity;

        /// <summary>
        /// Field initializers run before the constructor body, so each new form creates its own
        /// profile object for Profile\Controller.config under the startup folder.
        /// </summary>
        private BradaTia.Profile.iProfile profile = new iProfile(string.Format(@"{0}\Profile\Controller.config", BradaTia.Windows.Forms.ApplicationEx.StartupPath));

        /// <summary>
        /// Runs on every activation, not only the first, so each time the popup appears it reflects
        /// the controller's current mode, digits and sensor type.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            // Disables the third button of the manual row; tbManual is given only two texts.
            tbManual.SetButtonEnabled(2, false);
            if (_Controller.ControllingModule.IsQuartzSensor)
            {
                // Quartz sensors offer one more digit of resolution in stable mode.
                tbStable.Texts = new string[] { "5", "6", "7" };
            }
            else
            {
                tbStable.Texts = new string[] { "4", "5", "6" };
            }

            // For SBHH the fast row is reset to 4 to 6; otherwise it keeps the texts it already
            // has.
            if (_Controller.Category == Categories.SBHH)
            {
                tbFast.Texts = new string[] { "4", "5", "6" };
            }

            // Example: WorkMode 1, Digits 5, MinimumDigits 5 and a non-quartz sensor. Label 1
            // turns Chocolate and the others Silver. The 4 buttons in the fast and stable rows are
            // disabled, and the stable row selects index 1. The inner loop only visits indices
            // that have a text, so the manual row's third button stays disabled. Selections in the
            // other rows are not cleared here.
            for (int i = 0; i < items.Length; i++)
            {
                byte btn = byte.Parse(items[i].Tag.ToString());
                if ((byte)Controller.Entity.WorkMode == btn)
                {
                    items[i].ForeColor = System.Drawing.Color.Chocolate;
                }
                else
                {
                    items[i].ForeColor = System.Drawing.Color.Silver;
                }

                // Digit choices below the controller minimum are disabled, and the current digit
                // setting is preselected only in the row for the active mode.
                for (int j = 0; j < digits[i].Texts.Length; j++)
                {
                    // int.Parse throws if any button text is not numeric.
                    int probablyDigit = int.Parse(digits[i].Texts[j]);
                    if (probablyDigit < Controller.Entity.MinimumDigits)
                    {
                        digits[i].SetButtonEnabled(j, false);
                    }
                    else
                    {
                        digits[i].SetButtonEnabled(j, true);
                    }

                    // If no text in the active row matches Digits, that row is left with no
                    // selection.
                    if ((byte)Controller.Entity.WorkMode == btn && Controller.Entity.Digits == probablyDigit)
                    {
                        digits[i].SelectedIndex = j;
                    }
                }
            }
        }

        /// <summary>
        /// Left empty on purpose so the background is not painted, which keeps the black panel from
        /// flickering.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
        {
        }

        /// <summary>
        /// Example: tapping 6 in the fast row (Tag 0) clears rows 1 and 2 and requests mode 0. If
        /// the controller accepts, WorkMode/Mode is saved as 0 and workDigit becomes 6. If Digits
        /// was 5, it is set to 6 and saved under Pressure/Digits as the string "6".
        /// </summary>
        private void tbModeDigitSelect_Click(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The Tag is both the work mode value and the index into digits, so Tags must stay 0
            // to 2.
            byte btn = byte.Parse((sender as ucTabButtonList).Tag.ToString());

            // A tap that leaves no button selected changes neither the mode nor the digits.
            if (digits[btn].SelectedIndex < 0)
                return;

            // The other rows are cleared before SetWorkMode is tried, so a refused mode still
            // leaves only the tapped row selected.
            for (int i = 0; i < digits.Length; i++)
            {
                // Clears the selection in the other rows so only one mode shows a chosen digit.
                if (i != btn)
                    digits[i].SelectedIndex = -1;
            }

            if (Controller.Entity.SetWorkMode((WorkModes)btn))
            {
                LogHelper.WriteInfo(this.GetType(), string.Format("Local: Set ControllerWorkMode:{0}", (WorkModes)btn));

                // The mode is saved only after SetWorkMode succeeds; a refused mode triggers a
                // beep instead.
                this.profile.SetValue("WorkMode", "Mode", btn);
                // A button is selected here, as a SelectedIndex of -1 returned above.
                int workDigit = int.Parse(digits[btn].Texts[digits[btn].SelectedIndex]);

                // The new digit is compared with the value held by the controller, not with the
                // one in the profile.
                if (workDigit != this._Controller.Digits)
                {
                    this._Controller.Digits = workDigit;
                    // Digits is written back only when it changes, so an unchanged choice does not
                    // rewrite the profile.
                    profile.SetValue("Pressure", "Digits", this._Controller.Digits.ToString());
                }

                // On failure the form stays open, so the user can make another choice.
                this.Close();
            }
            else
            {
                BradaTia.Advantech.ISusi.Beep(100, 3);
            }
        }
    }
}
